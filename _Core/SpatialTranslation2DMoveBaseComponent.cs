/*
 * Moves an entity's position on each update, through a family of movement components that share
 * the common movement name. The abstract base throws for every setter and query that a subclass
 * does not override, so a caller can only use the methods a concrete component supports. The
 * subclasses follow a waypoint list, bob vertically, move in a fixed direction, move along a
 * settable normalised direction, or step each axis toward a destination. Most of them ask
 * EntityOwner.CanMoveTo before writing Position. The waypoint and destination variants flag
 * themselves for deletion once they arrive.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace _Core
{
    public abstract class SpatialTranslation2DMoveBaseComponent : Component
    {
        public override string name() { return ComponentCommonNames.movement; }

        /// <summary>
        /// Each default throws ArgumentNullException with an unsupported-context message, so any
        /// call a subclass does not override fails at runtime.
        /// </summary>
        virtual public void SetDestination(Vector2 dest) { throw new ArgumentNullException("SpatialTranslation2DMoveBaseComponent:SetDestination() : unsupported context"); }
        virtual public void SetDirection(Vector2 dir) { throw new ArgumentNullException("SpatialTranslation2DMoveBaseComponent:SetDirection() : unsupported context"); }
        virtual public void SetSpeed(float _speed) { throw new ArgumentNullException("SpatialTranslation2DMoveBaseComponent:SetSpeed() : unsupported context"); }
        virtual public void SetSpeed(Vector2 _speed) { throw new ArgumentNullException("SpatialTranslation2DMoveBaseComponent:SetSpeed() : unsupported context"); }
        virtual public void SetPath(List<Vector2> _path) { throw new ArgumentNullException("SpatialTranslation2DMoveBaseComponent:SetPath() : unsupported context"); }
        virtual public bool IsMoving() { throw new ArgumentNullException("SpatialTranslation2DMoveBaseComponent:IsMoving() : unsupported context"); }
        virtual public void StopMoving() { throw new ArgumentNullException("SpatialTranslation2DMoveBaseComponent:StopMoving() : unsupported context"); }

        public SpatialTranslation2DMoveBaseComponent(Entity _EntityOwner) : base(_EntityOwner) { }

        /// <summary>
        /// Subclasses call this first, and it does nothing here.
        /// </summary>
        virtual public void Update(GameTime gameTime) { }
    }


    /// <summary>
    /// Walks the entity through the listed points in order, removing each point from the list as it
    /// is reached.
    /// </summary>
    public class SpatialTranslation2DMoveToWaypointsComponent : SpatialTranslation2DMoveBaseComponent, IUpdateable, iDrawableSpriteBatch
    {
        float speed;
        Vector2 direction, destination;
        Point destinationTile;
        float distanceTravelled, distanceTravelledMax;
        /// <summary>
        /// The caller's list is stored by reference, so reaching a waypoint or stopping also
        /// changes that list.
        /// </summary>
        List<Vector2> path;

        public SpatialTranslation2DMoveToWaypointsComponent(Entity _EntityOwner, float _speed, List<Vector2> _path) : base(_EntityOwner)
        {
            speed = _speed;
            path = _path;
            GetNextWaypoint();
            // Nothing is drawn: Draw is empty and drawing is switched off here.
            State.canDraw(false);
        }

        void GetNextWaypoint()
        {
            // The path must not be empty, because path[0] throws on an empty list. The leg stays on
            // the path until it is reached.
            destination = path[0];
            direction = destination - EntityOwner.Position;
            destinationTile = GameBase.ptr.MapManager.CurrentMap.WorldToMap(destination);
            distanceTravelledMax = direction.Length();
            distanceTravelled = 0;
            // Normalise after the length is taken, because distanceTravelledMax needs the full
            // distance. A zero-length leg keeps a zero direction.
            if (Vector2.Zero != direction) { direction.Normalize(); }
        }

        public override void StopMoving() { path.Clear(); }
        public override bool IsMoving() { return ( 0 != path.Count ); }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if( IsMoving() )
            {
                // Example: speed 100 and a 16 ms frame give a step of 1.6. A 5-unit leg then snaps
                // onto the waypoint on the fourth step, when the total reaches 6.4.
                float move = speed * (float)gameTime.ElapsedGameTime.TotalSeconds;
                float dist = distanceTravelled + move;

                // Snapping to the exact destination prevents overshoot and lets the equality test
                // below succeed.
                var target = (dist >= distanceTravelledMax ? destination : EntityOwner.Position + (direction * move));

                if (EntityOwner.CanMoveTo(target))
                {
                    distanceTravelled = dist;
                    EntityOwner.Position = target;
                    EntityOwner.Rotation = MathsHelper.TurnToFace(Vector2.Zero, direction, EntityOwner.Rotation, EntityOwner.RotationSpeed);

                    if (EntityOwner.Position == destination)
                    {
                        path.RemoveAt(0);
                        if (0 == path.Count)
                        {
                            // After the last point is removed, the component flags itself for
                            // deletion.
                            State.deleteMe(true);
                        }
                        else
                        {
                            GetNextWaypoint();
                        }
                    }
                }
                else
                {
                    // A blocked step ends the whole path, not only this frame.
                    StopMoving();
                }
            }
        }

        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch) { }

        /// <summary>
        /// Replacing the path starts a new leg at once. An empty list throws in GetNextWaypoint.
        /// </summary>
        public override void SetPath(List<Vector2> _path)
        {
            path = _path;
            GetNextWaypoint();
        }

        public override void SetSpeed(float _speed) { speed = _speed; }
    }


    public class SpatialTranslation2DMoveBobComponent : SpatialTranslation2DMoveBaseComponent, IUpdateable
    {
        float bounce;

        readonly float bounceHeight = 0.18f;
        readonly float bounceRate = 10.0f;
        readonly float bounceSync = -0.75f;
        readonly float bounceMaxHeight = 3.0f;

        public SpatialTranslation2DMoveBobComponent(Entity _EntityOwner) : base( _EntityOwner) 
        { 
        }

        /// <summary>
        /// Bobbing never ends by itself, and stopping removes the component.
        /// </summary>
        public override bool IsMoving() { return true; }
        public override void StopMoving() { State.deleteMe(true); }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // The phase depends on time and on the X position, so entities at different X bob out
            // of step. An X of 4 shifts the phase by -3 radians.
            double time = gameTime.TotalGameTime.TotalSeconds * bounceRate + EntityOwner.Position.X * bounceSync;
            // The amplitude is 0.18 times 3.0, so bounce stays within plus or minus 0.54.
            bounce = (float)Math.Sin(time) * bounceHeight * bounceMaxHeight;
            // The bounce is added to the current Y on every update rather than to a stored base
            // height, and CanMoveTo is not consulted.
            EntityOwner.Position = Temp.Vector2(EntityOwner.Position.X, EntityOwner.Position.Y + bounce);
        }
    }


    public class SpatialTranslation2DMoveComponent : SpatialTranslation2DMoveBaseComponent, IUpdateable
    {
        float speed;
        Vector2 direction;

        public SpatialTranslation2DMoveComponent(Entity _EntityOwner, float _speed, Vector2 _direction) : base(_EntityOwner)
        {
            speed = _speed;
            // The direction is used as given, so its length multiplies the speed.
            direction = _direction;
        }

        public override bool IsMoving() { return (0 != speed); }
        public override void StopMoving() { SetSpeed(0); }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (IsMoving())
            {
                Vector2 destination = EntityOwner.Position + (direction * speed * (float)gameTime.ElapsedGameTime.TotalSeconds);
                // A blocked step is skipped for this frame only, and movement is tried again on
                // the next update.
                if (EntityOwner.CanMoveTo(destination))
                {
                    EntityOwner.Position = destination;
                }

                // Turning happens only for entities that have a rotation speed, and it happens
                // even when the step was blocked.
                if (0 != EntityOwner.RotationSpeed)
                {
                    EntityOwner.Rotation = MathsHelper.TurnToFace(Vector2.Zero, direction, EntityOwner.Rotation, EntityOwner.RotationSpeed);
                }
            }
        }

        public override void SetSpeed(float _speed) { speed = _speed; }
    }

    public class SpatialTranslation2DMoveDirectionComponent : SpatialTranslation2DMoveBaseComponent, IUpdateable
    {
        float speed;
        Vector2 direction;

        public SpatialTranslation2DMoveDirectionComponent(Entity _EntityOwner, float _speed) : base(_EntityOwner)
        {
            speed = _speed;
            direction = Vector2.Zero;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (IsMoving())
            {
                // The position before the step is recorded on every moving frame, even if the step
                // is then blocked.
                EntityOwner.PreviousPosition = EntityOwner.Position;

                Vector2 destination = EntityOwner.Position + (direction * speed * (float)gameTime.ElapsedGameTime.TotalSeconds);
                if (EntityOwner.CanMoveTo(destination))
                {
                    EntityOwner.Position = destination;
                }
            }
        }

        /// <summary>
        /// Normalising makes speed mean units per second whatever the length of dir. A zero vector
        /// is kept as zero instead of being normalised.
        /// </summary>
        public override void SetDirection(Vector2 dir) { direction = (Vector2.Zero == dir ? Vector2.Zero : Vector2.Normalize(dir)); }
        public override void SetSpeed(float _speed) { speed = _speed; }
        /// <summary>
        /// A negative speed counts as not moving.
        /// </summary>
        public override bool IsMoving() { return ((speed > 0) && (Vector2.Zero != direction)); }
        public override void StopMoving() { SetSpeed(0); SetDirection(Vector2.Zero); }
    }


    public class SpatialTranslation2DMoveToTrivialComponent : SpatialTranslation2DMoveBaseComponent, IUpdateable
    {
        float speed;
        Vector2 destination;

        public SpatialTranslation2DMoveToTrivialComponent(Entity _EntityOwner, float _speed, Vector2 _destination) : base(_EntityOwner)
        {
            speed = _speed;
            destination = _destination;
        }

        /// <summary>
        /// Steps one axis toward dest by speed times elapsed seconds and clamps so it cannot pass
        /// dest. A value already equal to dest is left alone.
        /// </summary>
        void update( ref float pos, float dest, float speed, GameTime gameTime )
        {
            if (IsMoving())
            {
                if (pos < dest)
                {
                    pos += speed * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (pos > dest) { pos = dest; }
                }
                else if (pos > dest)
                {
                    pos -= speed * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (pos < dest) { pos = dest; }
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (IsMoving())
            {
                var x = EntityOwner.Position.X;
                var y = EntityOwner.Position.Y;

                update(ref x, destination.X, speed, gameTime);
                // The axes move independently, so diagonal travel is faster than speed and the
                // shorter axis finishes first. Example: from (0,0) to (10,2) at speed 100 with 50
                // ms frames gives (5,2), then (10,2).
                update(ref y, destination.Y, speed, gameTime);

                var dest = Temp.Vector2( x, y );
                if (EntityOwner.CanMoveTo(dest))
                {
                    EntityOwner.Position = dest;
                }

                // Arrival removes the component. The exact comparison can succeed because each
                // axis is clamped to the destination.
                if (EntityOwner.Position == destination)
                {
                    State.deleteMe(true);
                }
            }
        }

        public override void SetDestination(Vector2 dest) { destination = dest; }
        public override void SetSpeed(float _speed) { speed = _speed; }
        public override bool IsMoving() { return (0 != speed); }
        public override void StopMoving() { SetSpeed(0); }
    }
}
