/*
 * Models a 2D circle for overlap tests against axis-aligned rectangles and against other circles,
 * each test comparing center distance with the radius.
 */
using Microsoft.Xna.Framework;

namespace _Core
{
    public class Circle
    {
        public Vector2 Position { get; set; }
        public float radius;

        public Circle(Vector2 _position, float _radius)
        {
            this.Position = _position;
            this.radius = _radius;
        }

        public bool Intersects(Rectangle rectangle)
        {
            // Clamping each axis gives the rectangle point nearest the center; e.g. center (10,5)
            // against a rectangle spanning X 0..4 clamps to (4,5), a distance of 6.
            Vector2 closestPointInsideRectangle = Temp.Vector2(MathHelper.Clamp(Position.X, rectangle.Left, rectangle.Right),
                                                               MathHelper.Clamp(Position.Y, rectangle.Top, rectangle.Bottom));

            Vector2 directionFromCenter = Position - closestPointInsideRectangle;
            float distanceSquared = directionFromCenter.LengthSquared();

            // A center inside the rectangle or on its edge gives a distance of 0, which counts.
            return (distanceSquared < (radius * radius));
        }

        public bool Intersects(Circle circle)
        {
            // Strict less-than means circles that only touch, at exactly the summed radii, do not
            // count.
            return Vector2.Distance(Position, circle.Position) < radius + circle.radius;
        }

        public static Circle Zero()
        {
            return new Circle(Vector2.Zero, 0);
        }

    }
}
