using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace _Core
{
    /// <summary>
    /// Searches the current map's tiles for a path, stepping to all eight neighbours and never
    /// cutting the corner of an obstacle.
    /// </summary>
    public class PathFinder
    {
        private const float diagonalCost = 1.4142135f;

        /// <summary>
        /// Returns the world centres of the tiles after the start up to the goal, or null when no
        /// path exists. The goal tile is entered even when it is an obstacle, as the target may
        /// stand on it.
        /// </summary>
        public List<Vector2> FindPath(Point from, Point to, int mask)
        {
            Map map = GameBase.ptr.MapManager.CurrentMap;
            PriorityQueue<Point, float> open = new PriorityQueue<Point, float>();
            HashSet<Point> closed = new HashSet<Point>();
            Dictionary<Point, float> cost = new Dictionary<Point, float>();
            Dictionary<Point, Point> cameFrom = new Dictionary<Point, Point>();
            List<Point> neighbours = new List<Point>();

            cost[from] = 0;
            open.Enqueue(from, this.Priority(0, from, to));
            this.status = SearchStatus.Searching;
            while (SearchStatus.Searching == this.status)
            {
                if (0 == open.Count)
                {
                    this.status = SearchStatus.NoPath;
                    break;
                }
                Point current = open.Dequeue();
                if (current == to)
                {
                    this.status = SearchStatus.PathFound;
                    break;
                }
                if (!closed.Add(current))
                {
                    continue;
                }

                neighbours.Clear();
                MathsHelper.GetSurroundingEightPoints(current.X, current.Y, neighbours);
                foreach (Point next in neighbours)
                {
                    if (!map.InMap(next) || (next != to && map.IsObstacle(next, mask)))
                    {
                        continue;
                    }
                    bool diagonal = next.X != current.X && next.Y != current.Y;
                    if (diagonal && (map.IsObstacle(new Point(next.X, current.Y), mask) || map.IsObstacle(new Point(current.X, next.Y), mask)))
                    {
                        continue;
                    }
                    float nextCost = cost[current] + (diagonal ? diagonalCost : 1.0f);
                    float oldCost;
                    if (!cost.TryGetValue(next, out oldCost) || nextCost < oldCost)
                    {
                        cost[next] = nextCost;
                        cameFrom[next] = current;
                        open.Enqueue(next, this.Priority(nextCost, next, to));
                    }
                }
            }

            if (SearchStatus.NoPath == this.status)
            {
                return null;
            }
            List<Vector2> path = new List<Vector2>();
            for (Point p = to; p != from; p = cameFrom[p])
            {
                path.Add(map.MapToWorld(p, true));
            }
            path.Reverse();
            return path;
        }

        /// <summary>
        /// Breadth first orders by the cost so far, best first by the estimate to the goal, and A*
        /// by their sum.
        /// </summary>
        private float Priority(float costSoFar, Point p, Point goal)
        {
            // Octile distance: diagonal steps while both axes differ, straight steps after.
            int dx = Math.Abs(goal.X - p.X);
            int dy = Math.Abs(goal.Y - p.Y);
            float estimate = Math.Max(dx, dy) + (diagonalCost - 1.0f) * Math.Min(dx, dy);
            switch (this.searchMethod)
            {
                case SearchMethod.BreadthFirst:
                    return costSoFar;
                case SearchMethod.BestFirst:
                    return estimate;
                default:
                    return costSoFar + estimate;
            }
        }

        private readonly SearchMethod searchMethod = SearchMethod.AStar;
        private SearchStatus status = SearchStatus.Stopped;
    }
}
