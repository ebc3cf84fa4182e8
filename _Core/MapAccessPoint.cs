using Microsoft.Xna.Framework;

namespace _Core
{
    /// <summary>
    /// A way into a map: the tile where the player arrives.
    /// </summary>
    public class MapAccessPoint
    {
        public Point destinationMapPosition;
    }
}
