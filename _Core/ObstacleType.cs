/*
 * Bit flags, so obstacle kinds combine; for example, PathfindingFixed | Sight equals 5.
 */
using System;

namespace _Core
{
    [Flags]
    enum ObstacleType
    {
        None = 0,
        PathfindingFixed = 1,
        PathfindingMoving = 2,
        Sight = 4,
        Interactive = 8,
    };

}
