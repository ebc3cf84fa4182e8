/*
 * Holds an immutable segment and finds where two segments cross by solving both parametric forms
 * in doubles, returning Vector2.Zero when there is no crossing.
 */
using Microsoft.Xna.Framework;

namespace _Core
{
    public class Line
    {
        public readonly Vector2 from;
        public readonly Vector2 to;

        public Line(Vector2 _from, Vector2 _to)
        {
            from = _from;
            to = _to;
        }

        public static Vector2 Intersects(Line AB, Line CD)
        {
            double a = AB.from.Y - CD.from.Y;
            double b = CD.to.X - CD.from.X;
            double e = AB.from.X - CD.from.X;
            double f = CD.to.Y - CD.from.Y;
            double i = AB.to.X - AB.from.X;
            double m = AB.to.Y - AB.from.Y;

            // n is the cross product of the two direction vectors; zero means the segments are
            // parallel.
            double n = i * f - m * b;
            double o = a * b - e * f;
            if (n == 0)
            {
                // o also zero means collinear; overlap is then judged on X alone, reading each
                // range as from.X to to.X, so a start point inside the other range is returned.
                if (o == 0)
                {
                    if (AB.from.X >= CD.from.X && AB.from.X <= CD.to.X)
                    {
                        return AB.from;
                    }
                    if (CD.from.X >= AB.from.X && CD.from.X <= AB.to.X)
                    {
                        return CD.from;
                    }
                    return Vector2.Zero;
                }

                return Vector2.Zero;
            }

            // p is the position along AB and q along CD, 0 at from and 1 at to. E.g. AB
            // (0,0)-(2,2) with CD (0,2)-(2,0) gives n -8, o -4, p 0.5, q 0.5, so (1,1).
            double p = o / n;
            if ((p < 0f) || (p > 1f))
            {
                return Vector2.Zero;
            }

            double q = (a * i - e * m) / n;
            if ((q < 0f) || (q > 1f))
            {
                return Vector2.Zero;
            }

            return Temp.Vector2((float)(AB.from.X + p * i), (float)(AB.from.Y + p * m));
        }

    }
}
