/*
 * Static geometry and interpolation helpers: nearest-entity and nearest-rectangle searches,
 * overlap depth between axis-aligned rectangles, angle turning and wrapping,
 * segment-versus-rectangle intersection, screen-bounds checks, rectangle corner rotation, grid
 * neighbours, Bresenham lines, a digit parser and eased interpolation. The entity searches skip
 * any entity whose State.isVisibleToGame returns false. The intersecting searches pass their hits
 * to GetNearest, which picks the one closest to the segment start. TurnToFace relies on WrapAngle
 * to keep angles within plus or minus pi. Many results are built through Temp's Vector2, Point and
 * Rectangle helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace _Core
{
    // this is a slap together class of common functions used while building the game, none of this will probably carry over to future projects
    public class MathsHelper
    {


        public static Entity GetNearest(Entity entity, List<Entity> entities)
        {
            return GetNearest(entity.Position, entities);
        }

        /// <summary>
        /// Linear scan keeping the closest visible entity by straight-line distance to pos; returns
        /// null for an empty list, when nothing is visible, or when nothing lies closer than the
        /// 10000000 starting bound. Ties keep the earlier entity, because the test is strictly
        /// less-than.
        /// </summary>
        public static Entity GetNearest(Vector2 pos, List<Entity> entities)
        {
            float maxDist = 10000000.0f;
            Entity nearestEntity = null;
            // find min
            foreach (Entity e in entities)
            {
                if (!e.State.isVisibleToGame())
                {
                    continue;
                }
                
                
                
                float curDist = (pos - e.Position).Length();
                if (curDist < maxDist)
                {
                    nearestEntity = e;
                    maxDist = curDist;
                }
                
            }
            return nearestEntity;
        }

        

        /// <summary>
        /// Same scan as the entity version, but measured to each rectangle's integer Center,
        /// returning Rectangle.Empty when nothing qualifies.
        /// </summary>
        public static Rectangle GetNearest(Vector2 pos, List<Rectangle> rectangles)
        {
            float maxDist = 10000000.0f;
            Rectangle nearest = Rectangle.Empty;
            foreach (Rectangle r in rectangles)
            {
                Point p = r.Center;
                float curDist = (pos - Temp.Vector2(p.X, p.Y)).Length();
                if (curDist < maxDist)
                {
                    nearest = r;
                    maxDist = curDist;
                }
            }
            return nearest;
        }

       

        public static bool WithinRange(Entity ent1, Entity ent2, float dist)
        {
            return WithinRange(ent1.Position, ent2.Position, dist);
        }

        public static bool WithinRange(Vector2 pos1, Vector2 pos2, float dist)
        {
            // Strict comparison: two points exactly dist apart count as out of range.
            return (pos1 - pos2).Length() < dist;
        }

        /// <summary>
        /// Returns how far A must move to separate from B on each axis, or zero when they don't
        /// overlap. Example: A (0,0,10,10) and B (6,0,10,10) have centers (5,5) and (11,5), so
        /// distanceX is -6 against a minimum of 10; depthX = -10 - (-6) = -4 and depthY = -10 - 0 =
        /// -10, giving (-4,-10). Rectangles that only touch edges count as not overlapping, because
        /// of the &gt;= test.
        /// </summary>
        public static Vector2 GetIntersectionDepth(Microsoft.Xna.Framework.Rectangle rectA, Microsoft.Xna.Framework.Rectangle rectB)
        {
            // Calculate half sizes.
            float halfWidthA = rectA.Width / 2.0f;
            float halfHeightA = rectA.Height / 2.0f;
            float halfWidthB = rectB.Width / 2.0f;
            float halfHeightB = rectB.Height / 2.0f;

            // Calculate centers.
            Vector2 centerA = Temp.Vector2(rectA.Left + halfWidthA, rectA.Top + halfHeightA);
            Vector2 centerB = Temp.Vector2(rectB.Left + halfWidthB, rectB.Top + halfHeightB);
            

            // Calculate current and minimum-non-intersecting distances between centers.
            float distanceX = centerA.X - centerB.X;
            float distanceY = centerA.Y - centerB.Y;
            float minDistanceX = halfWidthA + halfWidthB;
            float minDistanceY = halfHeightA + halfHeightB;


            // If we are not intersecting at all, return (0, 0).
            if (Math.Abs(distanceX) >= minDistanceX || Math.Abs(distanceY) >= minDistanceY)
                return Vector2.Zero;

            // Calculate and return intersection depths.
            float depthX = distanceX > 0 ? minDistanceX - distanceX : -minDistanceX - distanceX;
            float depthY = distanceY > 0 ? minDistanceY - distanceY : -minDistanceY - distanceY;
            return Temp.Vector2(depthX, depthY);
        }

        /// <summary>
        /// Returns the depth against the first overlapping rectangle in list order, not the deepest
        /// one, and zero when none overlap.
        /// </summary>
        public static Vector2 GetCollisionDepth(Entity entity, List<Rectangle> collisionRectangles)
        {
            Rectangle r = entity.bounds();
            foreach (Rectangle rr in collisionRectangles)
            {
                Vector2 v = GetIntersectionDepth(r, rr);
                if (v != Vector2.Zero)
                {
                    return v;
                }
            }
            return Vector2.Zero;
        }

        public static Vector2 GetBottomCenter(Rectangle rect)
        {
            return Temp.Vector2(rect.X + rect.Width / 2.0f, rect.Bottom);
        }


        /// <summary>
        /// Rotates currentAngle toward the direction from position to faceThis by at most turnSpeed
        /// per call. Example: with currentAngle 0, a target straight along +Y (atan2 gives pi/2)
        /// and turnSpeed 0.1, the delta clamps to 0.1 and 0.1 is returned.
        /// </summary>
        public static float TurnToFace(Vector2 position, Vector2 faceThis,
           float currentAngle, float turnSpeed)
        {
            // A zero turn speed keeps currentAngle.
            if (0.0f == turnSpeed)
            {
                return currentAngle;
            }
            // Consider vector Δ from object to target
            var x = faceThis.X - position.X;
            var y = faceThis.Y - position.Y;

            // Get the angle of Δ
            var targetAngle = (float)Math.Atan2(y, x);

            // Find the difference between the two angles
            var deltaAngle = WrapAngle(targetAngle - currentAngle);
            // The delta is wrapped before clamping so the turn takes the short way round: a raw
            // difference of 3pi/2 becomes -pi/2.
            deltaAngle = MathHelper.Clamp(deltaAngle, -turnSpeed, turnSpeed);

            // The object's new angle is its old angle +/- the clamped delta angle
            return WrapAngle(currentAngle + deltaAngle); // wrap the angle to +/-π
        }

        public static float VectorToAngle(Vector2 vector)
        {
            return (float)Math.Atan2(vector.Y, vector.X);
        }

        public static Vector2 AngleToVector(float angle)
        {
            return Temp.Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        /// <summary>
        /// The vectors are structs passed by value, so normalizing them here leaves the caller's
        /// copies unchanged. The magnitude comes from acos of the dot product, and the sign comes
        /// from which side of DestVectorsRight the FromVector falls on.
        /// </summary>
        public static double GetSignedAngleBetween2DVectors(Vector3 FromVector, Vector3 DestVector, Vector3 DestVectorsRight) 
        {
            
            FromVector.Normalize();
            DestVector.Normalize();
            DestVectorsRight.Normalize();
            
            var cos = Vector3.Dot( FromVector, DestVector );
            var orto = Vector3.Dot( FromVector, DestVectorsRight );
            // Rounding can push a dot product of unit vectors slightly past 1 or -1, where
            // Math.Acos returns NaN, so it is clamped first.
            cos = MathHelper.Clamp(cos, -1, 1);

            double angle = Math.Acos(cos);
            if (orto < 0) 
            {
                angle *= (-1);
            }
            return angle;
        }



        /// <summary>
        /// Returns radians in [0, pi]; direction of turn is not reported.
        /// </summary>
        public static float UnsignedAngleBetweenTwoV2(Vector2 v1, Vector2 v2)
        {
            v1.Normalize();
            v2.Normalize();
            return (float)Math.Acos(Vector2.Dot(v1, v2));
        }



        /// <summary>
        /// Adds or subtracts 2pi until the value lies in [-pi, pi]; for example 3pi/2 becomes
        /// -pi/2. Large inputs need one loop pass per 2pi.
        /// </summary>
        public static float WrapAngle(float radians)
        {
            while (radians < -MathHelper.Pi)
            {
                radians += MathHelper.TwoPi;
            }
            while (radians > MathHelper.Pi)
            {
                radians -= MathHelper.TwoPi;
            }
            return radians;
        }

        

        /// <summary>
        /// Keeps every visible entity whose bounds the segment crosses, then picks the one whose
        /// Position is nearest lineFrom. The distance is measured to the entity position, not to
        /// the hit point.
        /// </summary>
        public static Entity GetNearestIntersectingEntity(Vector2 lineFrom, Vector2 lineTo, List<Entity> entities)
        {
            if (entities.Count == 0) return null;
            List<Entity> temp = new List<Entity>();

            //slow loop through all to see if intersect
            Vector2 p;
            foreach(Entity e in entities)
            {
                if (!e.State.isVisibleToGame())
                {
                    continue;
                }

                if(Intersects(lineFrom, lineTo, e.bounds(), out p))
                {
                    temp.Add(e);
                }
            }

            if (temp.Count == 0) return null;
            if (1 == temp.Count) return temp[0];
            return GetNearest(lineFrom, temp);
        }

        /// <summary>
        /// Rectangle counterpart: hits are compared by distance from lineFrom to each rectangle's
        /// center, and Rectangle.Empty means no hit.
        /// </summary>
        public static Rectangle GetNearestIntersectingRectangle(Vector2 lineFrom, Vector2 lineTo, List<Rectangle> rectangles)
        {
            if (rectangles.Count == 0) return Rectangle.Empty;
            List<Rectangle> temp = new List<Rectangle>();

            //slow loop through all to see if intersect
            Vector2 p;
            foreach (Rectangle e in rectangles)
            {
                if (Intersects(lineFrom, lineTo, e, out p))
                {
                    temp.Add(e);
                }
            }

            if (temp.Count == 0) return Rectangle.Empty;
            if (1 == temp.Count) return temp[0];
            return GetNearest(lineFrom, temp);
        }
        //http://stackoverflow.com/questions/9275179/how-do-i-determine-if-a-line-and-rectangle-collide-and-prevent-the-line-from-mov
        public static bool Intersects(Vector2 lineFrom, Vector2 lineTo, Rectangle rect, out Vector2 intersection)
        {
            // Tests the segment against the top, right, bottom and left edges in turn, and &&
            // stops at the first edge hit, so intersection holds that edge's crossing point. A
            // segment lying wholly inside the rectangle crosses no edge and returns false.
            if (
                !Intersects(lineFrom, lineTo, Temp.Vector2(rect.X, rect.Y), Temp.Vector2(rect.X + rect.Width, rect.Y), out intersection) &&
                !Intersects(lineFrom, lineTo, Temp.Vector2(rect.X + rect.Width, rect.Y), Temp.Vector2(rect.X + rect.Width, rect.Y + rect.Height), out intersection) &&
                !Intersects(lineFrom, lineTo, Temp.Vector2(rect.X, rect.Y + rect.Height), Temp.Vector2( rect.X + rect.Width, rect.Y + rect.Height), out intersection) &&
                !Intersects(lineFrom, lineTo, Temp.Vector2(rect.X, rect.Y), Temp.Vector2(rect.X, rect.Y + rect.Height), out intersection))
            {
                return false;
                
            }
            
            return true;
        }



        /// <summary>
        /// Segment-segment test: lineFrom + t*b meets b1 + u*d when both parameters fall in [0,1].
        /// </summary>
        private static bool Intersects(Vector2 lineFrom, Vector2 lineTo, Vector2 b1, Vector2 b2, out Vector2 intersection)
        {
            intersection = Vector2.Zero;

            Vector2 b = lineTo - lineFrom;
            Vector2 d = b2 - b1;
            // This is the 2D cross product of the two directions; zero means parallel or
            // collinear, which is reported as no intersection.
            float bDotDPerp = b.X * d.Y - b.Y * d.X;

            // if b dot d == 0, it means the lines are parallel so have infinite intersection points
            if (bDotDPerp == 0)
                return false;

            Vector2 c = b1 - lineFrom;
            // t is the fraction along the first segment where the crossing happens.
            float t = (c.X * d.Y - c.Y * d.X) / bDotDPerp;
            if (t < 0 || t > 1)
                return false;

            // u is the fraction along the second segment.
            float u = (c.X * b.Y - c.Y * b.X) / bDotDPerp;
            if (u < 0 || u > 1)
                return false;

            intersection = lineFrom + t * b;

            return true;
        }

        /// <summary>
        /// Integer division rounds down for positive sizes: (0,0,5,5) gives (2,2).
        /// </summary>
        public static Point Center(Rectangle rect)
        {
            return Temp.Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
        }

        /// <summary>
        /// Rectangle.Intersect returns Rectangle.Empty when there is no overlap, so any shared area
        /// with Resolution.Bounds counts as on screen.
        /// </summary>
        public static bool IsOnScreen(Rectangle rect)
        {
            return Rectangle.Intersect(rect, Resolution.Bounds) != Rectangle.Empty;
        }
        public static bool IsOnScreen(int x, int y)
        {
            return Resolution.Bounds.Contains(x, y);
        }
        public static bool IsOnScreen(Vector2 pos)
        {
            // The casts truncate toward zero, so a position such as (-0.5, 10) is tested as (0,
            // 10).
            return Resolution.Bounds.Contains((int)pos.X, (int)pos.Y);
        }
        public static bool IsOnScreen(Point pos)
        {
            return Resolution.Bounds.Contains(pos);
        }


        /// <summary>
        /// Builds the four corners in the order top-left, top-right, bottom-right, bottom-left.
        /// Each corner is rotated about its own pivot, which is offset from the corner by origin
        /// with the signs given per corner below. With a zero angle, the plain corners are
        /// returned.
        /// </summary>
        public static Polygon Rotated(Rectangle rect, Vector2 origin, float angleInRadians)
        {
            // Need 4 new points
            Polygon tempPoly = new Polygon();
            Vector2 tempVec2 = new Vector2(rect.X, rect.Y);
            // Peform rotation for each point
            // TL
            
            if (0.0f != angleInRadians)
            {
                tempVec2 = Rotated(tempVec2, tempVec2 + origin, angleInRadians);
            }
            tempPoly.Add(tempVec2);

            // TR
            tempVec2.X = rect.X + rect.Width;
            tempVec2.Y = rect.Y;
            if (0.0f != angleInRadians)
            {
                tempVec2 = Rotated(tempVec2, new Vector2(tempVec2.X - origin.X, tempVec2.Y + origin.Y),
                    angleInRadians);
            }
            tempPoly.Add(tempVec2);

            // BR
            tempVec2.X = rect.X + rect.Width;
            tempVec2.Y = rect.Y + rect.Height;
            if (0.0f != angleInRadians)
            {
                tempVec2 = Rotated(tempVec2, new Vector2(tempVec2.X - origin.X, tempVec2.Y - origin.Y),
                    angleInRadians);
            }
            tempPoly.Add(tempVec2);

            // BL
            tempVec2.X = rect.X;
            tempVec2.Y = rect.Y + rect.Height;
            if (0.0f != angleInRadians)
            {
                tempVec2 = Rotated(tempVec2, new Vector2(tempVec2.X + origin.X, tempVec2.Y - origin.Y),
                    angleInRadians);
            }
            tempPoly.Add(tempVec2);

            return tempPoly;
        }

        /// <summary>
        /// Standard 2D rotation of the offset from the origin, counter-clockwise for positive
        /// angles in a Y-up frame.
        /// </summary>
        public static Vector2 Rotated(Vector2 PointToRotate, Vector2 OriginOfRotation, float ThetaInRads)
        {
            Vector2 V = PointToRotate - OriginOfRotation;

            Vector2 Vprime = Temp.Vector2((float)(V.X * Math.Cos(ThetaInRads) - V.Y * Math.Sin(ThetaInRads)),
                                     (float)(V.X * Math.Sin(ThetaInRads) + V.Y * Math.Cos(ThetaInRads)));

            return OriginOfRotation + Vprime;
        }


        /// <summary>
        /// Appends, without clearing, the eight neighbours of (x1, y1) with x in the outer loop; no
        /// bounds are checked, so neighbours can be negative.
        /// </summary>
        public static void GetSurroundingEightPoints(int x1, int y1, List<Point> surround)
        {
            for (int x = x1 - 1; x <= x1 + 1; ++x)
            {
                for (int y = y1 - 1; y <= y1 + 1; ++y)
                {
                    if (x1 == x && y1 == y)
                    {
                        continue;
                    }
                    surround.Add(new Point(x, y));
                }
            }
        }

        /// <summary>
        /// Appends left, right, up and down neighbours in that order, without clearing the list or
        /// checking bounds.
        /// </summary>
        public static void GetSurroundingFourPoints(int x, int y, List<Point> surround)
        {
            surround.Add(new Point(x - 1, y));
            surround.Add(new Point(x + 1, y));
            surround.Add(new Point(x, y - 1));
            surround.Add(new Point(x, y + 1));
        }

        public static void Swap<T>(ref T a, ref T b)
        {
            // simple swap function
            T temp = a;
            a = b;
            b = temp;
        }

        public static void BresenhamLine(Point p0, Point p1, List<Point> result)
        {
            BresenhamLine(p0.X, p0.Y, p1.X, p1.Y, result);
        }
        /// <summary>
        /// Clears result, then fills it with every grid point on the line, both endpoints included.
        /// Example: (0,0) to (4,2) gives dx 4 and dy 2, and the error crosses half of dx on every
        /// second step, producing (0,0),(1,1),(2,1),(3,2),(4,2).
        /// </summary>
        public static void BresenhamLine(int x0, int y0, int x1, int y1, List<Point> result)
        {
            result.Clear();
            // Steep lines are walked along y by swapping axes, so each step moves one cell along
            // the longer axis; points are swapped back when added.
            bool steep = Math.Abs(y1 - y0) > Math.Abs(x1 - x0);
            if (steep)
            {
                Swap<int>(ref x0, ref y0);
                Swap<int>(ref x1, ref y1);
            }
            // Ensures x increases in the loop, so when p0 lies to the right of p1 the points come
            // out in reverse order, from p1 to p0.
            if (x0 > x1)
            {
                Swap<int>(ref x0, ref x1);
                Swap<int>(ref y0, ref y1);
            }
            int dx = x1 - x0;
            int dy = Math.Abs(y1 - y0);
            int error = 0;
            int ystep;
            int y = y0;
            if (y0 < y1)
            {
                ystep = 1;
            }
            else
            {
                ystep = -1;
            }
            for (int x = x0; x <= x1; x++)
            {
                if (steep)
                {
                    result.Add(new Point(y, x));
                }
                else
                {
                    result.Add(new Point(x, y));
                }
                error += dy;
                // Comparing 2*error with dx steps y once the accumulated error passes half a cell,
                // without any fractions.
                if (2 * error >= dx)
                {
                    y += ystep;
                    error -= dx;
                }
            }
        }
        /// <summary>
        /// Parses an optional leading minus and then digits, skipping spaces and stopping at the
        /// first other character. Example: "-12a3" gives -12. An empty string throws on s[0], and a
        /// string with no leading digits returns 0.
        /// </summary>
        public static System.Int32 StringToInt(String s)
        {
            System.Int32 Length = s.Length;
            System.Int32 I = 0, Result = 0;
            System.Int32 Digit;
            bool IsNegative = false;

            System.Int32 StartAt = (s[0] == '-') ? 1 : 0;
            if (StartAt == 1) IsNegative = true;

            for (I = StartAt; I < Length; I++)
            {
                if (s[I] == ' ') continue;
                if (s[I] < '0' || s[I] > '9') break;

                Digit = s[I] - '0';

                // The I > 0 test only skips the multiply on the very first character, where Result
                // is still 0, so it never changes the value.
                if (I > 0) Result *= 10;
                Result += Digit;

            }

            if (IsNegative) Result = -1 * Result;
            return (Result);
        }

        /// <summary>
        /// curPos is passed by ref and overwritten with the eased position before the lerp, so the
        /// caller's variable changes too. No clamping is done, and values outside [0,1]
        /// extrapolate.
        /// </summary>
        public static void Interpolate(ref float varResult, float varA, float varB, ref float curPos, InterpolateType interpolateType)
        {
            switch (interpolateType)
            {
                case InterpolateType.InterpolateSmoothstep:
                    // Smoothstep 3t^2 - 2t^3: for example 0.25 maps to 0.15625, and 0.5 stays 0.5.
                    curPos = curPos * curPos * (3.0f - 2.0f * curPos);
                    break;
                case InterpolateType.InterpolateSmoothstepAsColor:
                    curPos = curPos * curPos * (3.0f - 2.0f * curPos);
                    break;
                case InterpolateType.InterpolateEaseTo:
                    // Ease-to slows toward the end, so 0.5 maps to 0.75; ease-from below squares
                    // the position, so 0.5 maps to 0.25.
                    curPos = 1 - (1 - curPos) * (1 - curPos);
                    break;
                case InterpolateType.InterpolateEaseFrom:
                    curPos = curPos * curPos;
                    break;
                case InterpolateType.InterpolateLinear:
                    break;
                case InterpolateType.InterpolateLinearAsColor:
                    break;
            }
            // Linear blend using the possibly eased position; the AsColor variants use the same
            // math as their plain counterparts here.
            varResult = varA + (varB - varA) * curPos;
        }

        /// <summary>
        /// Vector2 overload with the same easing steps and the same side effect on curPos, applied
        /// to both components at once.
        /// </summary>
        public static void Interpolate(ref Vector2 varResult, Vector2 varA, Vector2 varB, ref float curPos, InterpolateType interpolateType)
        {
            switch (interpolateType)
            {
                case InterpolateType.InterpolateSmoothstep:
                    curPos = curPos * curPos * (3.0f - 2.0f * curPos);
                    break;
                case InterpolateType.InterpolateSmoothstepAsColor:
                    curPos = curPos * curPos * (3.0f - 2.0f * curPos);
                    break;
                case InterpolateType.InterpolateEaseTo:
                    curPos = 1 - (1 - curPos) * (1 - curPos);
                    break;
                case InterpolateType.InterpolateEaseFrom:
                    curPos = curPos * curPos;
                    break;
                case InterpolateType.InterpolateLinear:
                    break;
                case InterpolateType.InterpolateLinearAsColor:
                    break;
            }
            varResult = varA + (varB - varA) * curPos;
        }

        #region Nested type: InterpolateType

        public enum InterpolateType
        {
            InterpolateLinear,
            InterpolateSmoothstep,
            InterpolateEaseTo,
            InterpolateEaseFrom,
            InterpolateSmoothstepAsColor,
            InterpolateLinearAsColor,
        }

        #endregion
    }
}
