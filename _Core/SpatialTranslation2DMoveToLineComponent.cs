/*
 * Moves its owner in a straight line toward a destination at a fixed speed in units per second,
 * and turns it through TurnToFace toward the travel direction. The distance covered is checked
 * against the start-to-destination length, so the last step lands exactly on the destination.
 * SetDestination and SetDirection restart the move from the owner's current position. A speed of
 * zero pauses the move, while arriving at the destination flags the component for deletion.
 */
using Microsoft.Xna.Framework;

namespace _Core
{
    public class SpatialTranslation2DMoveToLineComponent : SpatialTranslation2DMoveBaseComponent, IUpdateable
    {
        private float speed;
        private Vector2 direction;
        private Vector2 destination;
        /// <summary>
        /// Sum of the step lengths actually taken; a blocked step has its length subtracted back
        /// out.
        /// </summary>
        private float distanceTravelled;
        /// <summary>
        /// Straight-line length from the starting position to the destination, measured when the
        /// move is set.
        /// </summary>
        private float distanceTravelledMax;

        public SpatialTranslation2DMoveToLineComponent(Entity _EntityOwner, float _speed, Vector2 _destination)
            : base(_EntityOwner)
        {
            speed = _speed;
            destination = _destination;
            
            direction = destination - EntityOwner.Position; 
            distanceTravelledMax = direction.Length();
            // If the destination equals the start, the direction stays zero.
            if (Vector2.Zero != direction) { direction.Normalize(); }
        }

        

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // IsMoving checks only the speed, so with zero speed nothing moves or turns until
            // SetSpeed gives a non-zero value.
            if (IsMoving())
            {
                float distanceToTravelThisUpdate = speed * (float)gameTime.ElapsedGameTime.TotalSeconds;
                distanceTravelled += distanceToTravelThisUpdate;

                // When the running total reaches the full length, the owner snaps to the
                // destination. For example, with a length of 10 and steps of 4 the owner reaches
                // 4, then 8, then 10 on the third update rather than 12.
                Vector2 positionToMoveTo = (distanceTravelled >= distanceTravelledMax) ? destination : EntityOwner.Position + (direction * distanceToTravelThisUpdate);

                // A blocked step leaves the position as it is and removes its length from the
                // total, so the same step is tried again on the next update.
                if (EntityOwner.CanMoveTo(positionToMoveTo))
                {
                    EntityOwner.Position = positionToMoveTo;
                }

                else
                {
                    distanceTravelled -= distanceToTravelThisUpdate;
                }

                EntityOwner.Rotation = MathsHelper.TurnToFace(Vector2.Zero, direction, EntityOwner.Rotation, EntityOwner.RotationSpeed);

                // Plain steps are not rounded, so this exact equality is normally reached through
                // the snap to destination above.
                if (EntityOwner.Position == destination)
                {
                    State.deleteMe(true);
                }
            }
        }

        public override void SetDestination(Vector2 dest)
        {
            destination = dest;
            // Direction and length are measured from where the owner is now, and the travelled
            // total starts again at zero.
            direction = destination - EntityOwner.Position;
            distanceTravelledMax = direction.Length();
            distanceTravelled = 0;
            if (Vector2.Zero != direction) { direction.Normalize(); }
        }

        public override void SetDirection(Vector2 dir)
        {
            direction = dir;
            // The length of the given vector becomes the travel limit, so a unit vector stops the
            // move after one unit, at the new destination.
            destination = EntityOwner.Position + dir;
            distanceTravelledMax = direction.Length();
            distanceTravelled = 0;
            if (Vector2.Zero != direction) { direction.Normalize(); }
        }

        public override void SetSpeed(float _speed)
        {
            speed = _speed;
        }

        public override bool IsMoving()
        {
            // Only the speed decides this; arriving at the destination sets the delete flag
            // instead of zeroing the speed.
            return (0.0f != speed);
        }

        public override void StopMoving()
        {
            // Zeroing the speed keeps the component, its destination and its travelled total, so
            // SetSpeed can resume the move.
            SetSpeed(0.0f);
        }
    }
}
