using System.Collections.Generic;
using Microsoft.Xna.Framework;
using _Core;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// The tile map's obstacles, line of sight and tile coordinates, and the path finder over it.
    /// </summary>
    public class MapTests
    {
        const int Fixed = 1;
        const int Moving = 2;

        [Fact]
        public void PathGoesAroundAWallAndNotThroughAClosedOne()
        {
            using TestGame game = TestGame.Start();
            // A wall down column 2 with a gap at the bottom, (2,4).
            Map map = new Map("test", 5, 5);
            for (int y = 0; y < 4; ++y)
            {
                map.SetMapElement(MapLayer.Obstacle, Fixed, new Point(2, y));
            }
            game.MapManager = new MapManager(null);
            game.MapManager.CurrentMap = map;

            List<Vector2> path = game.MapManager.PathFinder.FindPath(new Point(0, 0), new Point(4, 0), Fixed);

            Assert.NotNull(path);
            Assert.Equal(map.MapToWorld(new Point(4, 0), true), path[path.Count - 1]);
            Assert.Contains(map.MapToWorld(new Point(2, 4), true), path);
            foreach (Vector2 waypoint in path)
            {
                Assert.False(map.IsObstacle(map.WorldToMap(waypoint), Fixed));
            }

            // Someone standing in the gap closes it only for a mask that takes in moving obstacles.
            map.SetMapElement(MapLayer.Obstacle, Moving, new Point(2, 4));
            Assert.NotNull(game.MapManager.PathFinder.FindPath(new Point(0, 0), new Point(4, 0), Fixed));
            Assert.Null(game.MapManager.PathFinder.FindPath(new Point(0, 0), new Point(4, 0), Fixed | Moving));
        }

        [Fact]
        public void LineOfSightCountsObstaclesWithOrWithoutItsEndTiles()
        {
            // The looker and its target stand at the ends, a wall lies between them.
            Map map = new Map("test", 5, 1);
            map.SetMapElement(MapLayer.Obstacle, Moving, new Point(0, 0));
            map.SetMapElement(MapLayer.Obstacle, Fixed, new Point(2, 0));
            map.SetMapElement(MapLayer.Obstacle, Moving, new Point(4, 0));

            Assert.Equal(1, map.LineOfSightNumPathfindingObstacleTiles(new Point(0, 0), new Point(4, 0), true, Fixed | Moving));
            Assert.Equal(3, map.LineOfSightNumPathfindingObstacleTiles(new Point(0, 0), new Point(4, 0), false, Fixed | Moving));
        }

        [Fact]
        public void WorldToMapAndMapToWorldAgree()
        {
            Map map = new Map("test", 40, 23);

            Assert.Equal(new Vector2(96, 64), map.MapToWorld(new Point(3, 2), false));
            Assert.Equal(new Vector2(112, 80), map.MapToWorld(new Point(3, 2), true));
            Assert.Equal(new Point(3, 2), map.WorldToMap(map.MapToWorld(new Point(3, 2), false)));
            Assert.Equal(new Point(3, 2), map.WorldToMap(map.MapToWorld(new Point(3, 2), true)));
            Assert.Equal(new Point(2, 1), map.WorldToMap(new Vector2(95.9f, 63.9f)));
        }
    }
}
