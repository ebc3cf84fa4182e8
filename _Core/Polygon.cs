/*
 * Stores a polygon as an ordered vertex list with an implied closing edge from the last vertex
 * back to the first. It tests for a rectangle shape, computes integer bounds, tests point
 * containment by ray casting and finds the nearest edge crossing of a segment. ToLineList refills
 * the shared Temp.ListLine, so PointInPolygon and ClosestIntersection overwrite that list on each
 * call.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace _Core
{
    public class Polygon : List<Vector2>
    {
        public Polygon() : base()
        {
        }

        public bool IsRectangle()
        {
            // Needs exactly four vertices and checks for exact right angles at vertices 1 and 3
            // only, using exact float equality.
            return 4 == this.Count && 
                Vector2.Dot(Vector2.Normalize(this[0] - this[1]), Vector2.Normalize(this[1] - this[2])) == 0 &&
                Vector2.Dot(Vector2.Normalize(this[0] - this[3]), Vector2.Normalize(this[3] - this[2])) == 0;
        }

        public Rectangle ToRectangle()
        {
            int minX = 0, minY = 0, maxX = 0, maxY = 0;
            // Extents reads vertices 0 to 3 only, so any extra points are ignored and fewer than
            // four throw.
            Extents(ref minX, ref minY, ref maxX, ref maxY);

            return new Rectangle(minX, minY, maxX - minX, maxY - minY);
        }

        public void Extents(ref int minX, ref int minY, ref int maxX, ref int maxY)
        {
            // The int casts truncate toward zero, e.g. -1.5 becomes -1 and 3.7 becomes 3.
            minX = (int)System.Math.Min(this[0].X, this[1].X);
            minX = (int)System.Math.Min(minX, this[2].X);
            minX = (int)System.Math.Min(minX, this[3].X);

            minY = (int)System.Math.Min(this[0].Y, this[1].Y);
            minY = (int)System.Math.Min(minY, this[2].Y);
            minY = (int)System.Math.Min(minY, this[3].Y);

            maxX = (int)System.Math.Max(this[0].X, this[1].X);
            maxX = (int)System.Math.Max(maxX, this[2].X);
            maxX = (int)System.Math.Max(maxX, this[3].X);

            maxY = (int)System.Math.Max(this[0].Y, this[1].Y);
            maxY = (int)System.Math.Max(maxY, this[2].Y);
            maxY = (int)System.Math.Max(maxY, this[3].Y);
        }

        /// <summary>
        /// http://stackoverflow.com/questions/8721406/how-to-determine-if-a-point-is-inside-a-2d-convex-polygon
        /// CHecking using Ray Casting algorithm
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool PointInPolygon(Point point)
        {
            bool inside = false;

            // Edges are rebuilt into the shared list; a ray is then cast toward +X and the inside
            // flag flips at each edge it crosses.
            ToLineList(Temp.ListLine);

            foreach (Line line in Temp.ListLine)
            {
                // The half-open Y test counts a vertex shared by two edges once and skips
                // horizontal edges, so the division below never has a zero denominator.
                if (point.Y > System.Math.Min(line.from.Y, line.to.Y) &&
                    point.Y <= System.Math.Max(line.from.Y, line.to.Y) &&
                    point.X <= System.Math.Max(line.from.X, line.to.X))
                {
                    // x is where the edge crosses the point's row; e.g. edge (0,0)-(4,4) at Y 2
                    // gives x 2, so a point with X 1 toggles.
                    float x = line.from.X + (point.Y - line.from.Y) / (line.to.Y - line.from.Y) * (line.to.X - line.from.X);
                    if (point.X <= x)
                    {
                        inside = !inside;
                    }
                }
            }

            return inside;
        }

        /// <summary>
        /// Clears the given list, then adds one Line per consecutive pair plus the closing edge; an
        /// empty polygon throws on the closing index.
        /// </summary>
        public void ToLineList(List<Line> lines)
        {
            lines.Clear();

            for (int i = 0; i < this.Count - 1; i++)
            {
                lines.Add(new Line(this[i], this[i + 1]));
            }

            lines.Add(new Line(this[this.Count - 1], this[0]));
        }

        public Vector2 ClosestIntersection(Line line)
        {
            ToLineList(Temp.ListLine);
            // Starting from line.from means a segment that crosses no edge returns its own start
            // point.
            Vector2 resultPoint = line.from;
            float closestDistance = float.MaxValue;

            foreach (Line item in Temp.ListLine)
            {
                Vector2 intersectionPoint = Line.Intersects(line, item);

                // Zero is the no-hit value from Line.Intersects, so a crossing exactly at the
                // origin is treated as no hit.
                if (!intersectionPoint.Equals(Vector2.Zero)) // calculate closest intersections
                {
                    Vector2 distanceAtoSelection = (line.from - intersectionPoint);
                    if (distanceAtoSelection.Length() < closestDistance)
                    {
                        resultPoint = intersectionPoint;
                        closestDistance = distanceAtoSelection.Length();
                    }
                }
            }

            return resultPoint;
        }

    }
}
