/*
 * Moves its owner under a constant downward pull and a damping applied each update. When the owner
 * leaves a bounding rectangle, it is clamped back onto the edge and its speed on that axis is
 * reversed, so it bounces. Once the speed is small and the owner rests on the bottom edge, it
 * flags itself for deletion.
 */
using Microsoft.Xna.Framework;

namespace _Core
{
    public class SpatialTranslation2DMoveGravityComponent : SpatialTranslation2DMoveBaseComponent, IUpdateable
    {

        /// <summary>
        /// Added to the Y speed once per update and not scaled by elapsed time, so its effect
        /// depends on how often Update runs.
        /// </summary>
        public static readonly float GRAVITY = 9.8f;
        /// <summary>
        /// Speed is divided by this each update; for example, a speed of 100 becomes about 99.65
        /// after one update.
        /// </summary>
        public static readonly float FRICTION = 1.0035f;
        public static readonly float MIN_VELOCITY = 5.0f;

        private Rectangle bounds;
        private Vector2 speed;

        public SpatialTranslation2DMoveGravityComponent(Entity _EntityOwner, Vector2 _speed, Rectangle _bounds)
            : base(_EntityOwner)
        {
            bounds = _bounds;
            speed = _speed;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);


            // An owner past a side edge is clamped back onto it and its X speed flips, so the next
            // move heads inward.
            if (EntityOwner.Position.X < bounds.Left || EntityOwner.Position.X > bounds.Right)
            {
                EntityOwner.Position = Temp.Vector2(MathHelper.Clamp(EntityOwner.Position.X, bounds.Left, bounds.Right), EntityOwner.Position.Y);
                speed.X *= -1;
            }

            if (EntityOwner.Position.Y < bounds.Top || EntityOwner.Position.Y > bounds.Bottom)
            {
                EntityOwner.Position = Temp.Vector2(EntityOwner.Position.X, MathHelper.Clamp(EntityOwner.Position.Y, bounds.Top, bounds.Bottom));
                speed.Y *= -1;
            }

            // Bouncing happens first, then gravity and damping, then the move, which is the speed
            // scaled by elapsed seconds.
            speed.Y += GRAVITY;
            speed /= FRICTION;
            EntityOwner.Position += (speed * (float)gameTime.ElapsedGameTime.TotalSeconds);

            if (!IsMoving())
            {
                State.deleteMe(true);
            }
        }

        public override void SetSpeed(Vector2 _speed)
        {
            speed = _speed;
        }

        public override bool IsMoving()
        {
            // Both tests truncate to int: a speed of 5.9 counts as 5, which is not above 5, and a
            // Y of 479.6 matches a Bottom of 479.
            return ((int)speed.Length() > MIN_VELOCITY) || ((int)EntityOwner.Position.Y != bounds.Bottom);
        }

        public override void StopMoving()
        {
            // Stopping removes the component outright instead of zeroing the speed.
            State.deleteMe(true);
        }
    }
}
