/*
 * Map layers from FloorTile at zero; Max is four, the number of layers.
 */
namespace _Core
{
    public enum MapLayer
    {
        FloorTile = 0,
        WallTile,
        Obstacle,
        Shroud,
        Max
    };
}
