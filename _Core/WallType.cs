/*
 * Wall shapes named by directions, from NorthSouth at zero to Surrounded at sixteen; Empty sits at
 * minus one, below all of them.
 */
namespace _Core
{
    public enum WallType
    {
        Empty = -1,
        NorthSouth = 0,
        EastWest,
        North,
        South,
        East,
        West,
        NorthEast,
        SouthEast,
        SouthWest,
        NorthWest,
        NorthEastWest,
        NorthSouthEast,
        SouthEastWest,
        NorthSouthWest,
        NorthSouthEastWest,
        Isolated,
        Surrounded,
    };
}
