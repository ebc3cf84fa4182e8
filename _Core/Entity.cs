/*
 * Represents one game object as a bag of named components plus shared per-entity data (position,
 * scale, alpha, hit points, flags) that those components read and write. Construction fills
 * defaults, then takes hit points, ranges and speed from a VariantContainer, then derives role and
 * obstacle flags from the name and that container. Movement, fading, flashing, AI, delays and
 * events are done by adding or reusing components, and a handful of component kinds are also
 * cached in private lookups so helpers can reach them without a key. Update initialises once,
 * raising OnCreate, then updates components and purges those flagged for deletion, while moving
 * obstacles mirror their tile into the map's obstacle layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace _Core
{
    /// <summary>
    /// Each public helper either works on the fields here or forwards to a cached component;
    /// helpers that forward without a null check (weapons, text, FSM, SetDestination, SetDirection)
    /// need that component to have been added first.
    /// </summary>
    public class Entity : IUpdateable, iDrawableSpriteBatch, iInputHandler
    {
        /// <summary>
        /// Assigned from the static counter in construction order, starting at 0, and shown by
        /// ToString to tell same-named entities apart.
        /// </summary>
        public readonly int unique_id;
        static int next_id = 0;

        public Entity(string _name)
        {
            // Flags is created before InitDataMembers because the Position and PositionTile
            // setters read it; at this point every flag is false, so those setters leave the map
            // untouched.
            State = new ObjectState();
            Flags = new EntityFlagContainer();
            unique_id = next_id++;
            // Name is set before VariantsDB because the VariantsDB setter runs InitFlags, which
            // reads Name.
            Name = _name;
            // Assigning through the property already runs InitDataMembersFromDB and InitFlags; the
            // explicit calls below run them again after InitDataMembers has set the defaults.
            VariantsDB = new VariantContainer(); // must come before call to InitDataMembersFromDB
            InitDataMembers();
            // Running after InitDataMembers means the hit points from the DB (hitPointsMax, or
            // 10000) replace the default of 1000.
            InitDataMembersFromDB();
            InitFlags();
        }

        public Entity(string _name, VariantContainer _VariantsDB)
        {
            State = new ObjectState();
            Flags = new EntityFlagContainer();
            unique_id = next_id++;
            Name = _name;
            // Same order as the first constructor: Name first so the setter's InitFlags sees it,
            // then the DB-derived members and flags.
            VariantsDB = _VariantsDB; // must come before call to InitDataMembersFromDB
            InitDataMembers();
            InitDataMembersFromDB();
            InitFlags();
        }

        ~Entity()
        {
            // Runs on the finalizer thread at an undetermined time after the entity becomes
            // unreachable. A kill raises OnDelete on the game thread and suppresses this.
            OnEvent(Event.OnDelete);
        }

        /// <summary>
        /// Caches the component in the slot for its kind, with the kinds checked in the order
        /// listed; a component of any other kind is not cached. Adding another component of a
        /// cached kind, under any key, replaces the cached reference.
        /// </summary>
        private void AddComponentLookup(Component component)
        {
            if (component is WeaponsComponent)
            {
                WeaponsComponentLookup = component as WeaponsComponent;
            }
            else if (component is FiniteStateMachineComponent)
            {
                FiniteStateMachineComponentLookup = component as FiniteStateMachineComponent;
            }
            else if (component is DrawStringComponent)
            {
                DrawStringComponentLookup = component as DrawStringComponent;
            }
            else if (component is SpatialTranslation2DMoveBaseComponent)
            {
                SpatialTranslation2DMoveBaseComponentLookup = component as SpatialTranslation2DMoveBaseComponent;
            }
            else if (component is EventHandlerComponent)
            {
                EventHandlerComponentLookup = component as EventHandlerComponent;
            }
            else if (component is DelayComponent)
            {
                DelayComponentLookup = component as DelayComponent;
            }
        }

        /// <summary>
        /// Clears the slot by the removed component's type alone, so removing any component of that
        /// kind empties the slot even if a different instance was the one cached.
        /// </summary>
        private void RemoveComponentLookup(Component component)
        {
            if (component is WeaponsComponent)
            {
                WeaponsComponentLookup = null;
            }
            else if (component is FiniteStateMachineComponent)
            {
                FiniteStateMachineComponentLookup = null;
            }
            else if (component is DrawStringComponent)
            {
                DrawStringComponentLookup = null;
            }
            else if (component is SpatialTranslation2DMoveBaseComponent)
            {
                SpatialTranslation2DMoveBaseComponentLookup = null;
            }
            else if (component is EventHandlerComponent)
            {
                EventHandlerComponentLookup = null;
            }
            else if (component is DelayComponent)
            {
                DelayComponentLookup = null;
            }
        }

        public string Name { get; private set; }

        // Component Lookups
        private SpatialTranslation2DMoveBaseComponent SpatialTranslation2DMoveBaseComponentLookup { get; set; }
        private DrawStringComponent DrawStringComponentLookup { get; set; }
        private FiniteStateMachineComponent FiniteStateMachineComponentLookup { get; set; }
        private WeaponsComponent WeaponsComponentLookup { get; set; }
        private EventHandlerComponent EventHandlerComponentLookup { get; set; }
        private DelayComponent DelayComponentLookup { get; set; }

        public ObjectState State { get; set; }
        public EntityFlagContainer Flags { get; set; }
        /// <summary>
        /// Reassigning recomputes the DB-derived members and rebuilds every flag; since InitFlags
        /// clears first, runtime flags such as IsBlocked are reset too, and HitPoints returns to
        /// hitPointsMax or 10000.
        /// </summary>
        public VariantContainer VariantsDB
        {
            get { return variantsDB; }
            set
            {
                variantsDB = value;
                InitDataMembersFromDB();
                InitFlags();
            }
        }

        public Vector2 PreviousPosition { get; set; }
        public Vector2 Origin { get; set; } // centre offset (in resource pixels)
        public Vector2 TextureSize { get; set; } // size in resource pixels
        public float Scale { get; set; }
        public float RotationSpeed { get; set; }
        public float Rotation { get; set; } // used for all rotations for all animations
        public float RotationUpperBody { get; set; } // used solely for upperbody rotation (weapons but not pickups)
        public float Alpha { get; set; }
        public float Speed { get; set; }
        public Color Color { get; set; }
        public SpriteEffects SpriteEffects { get; set; }
        public int HitPoints { get; set; }
        public AIOrder AIOrder { get; set; }
        public UiState UiState { get; set; }
        public Vector2 DrawOffset { get; set; } // world screen draw offset
        public float BoundsRadius { get; set; }
        public int AttackRange { get; set; }
        public int SightRange { get; set; }

        /// <summary>
        /// Setting Position also refreshes PositionTile through WorldToMap for map inhabitants
        /// while a current map exists outside the editor; other entities keep whatever tile they
        /// had.
        /// </summary>
        public Vector2 Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
                if (Flags.Get(EntityFlag.IsMapInhabitant) && GameBase.ptr.MapManager != null && GameBase.ptr.MapManager.CurrentMap != null && !GameBase.ptr.MapManager.IsEditor())
                {
                    PositionTile = GameBase.ptr.MapManager.CurrentMap.WorldToMap(Position);
                }
            }
        }

        /// <summary>
        /// For moving obstacles outside the editor, a change of tile moves this entity's
        /// PathfindingMoving mark in the map's obstacle layer: the old cell is reset to 0 and the
        /// new cell is marked if the entity is alive, so a dead entity clears its old cell without
        /// marking a new one. The field is stored in every case.
        /// </summary>
        public Point PositionTile
        {
            get
            {
                return positionTile;
            }
            set
            {
                if (Flags.Get(EntityFlag.IsMovingObstacle))
                {
                    // if we didn't move anywhere, we don't have to do anything
                    if (PositionTile.Equals(value) == false && GameBase.ptr.MapManager.IsEditor() == false)
                    {
                        // remove old position optimisation - stops lots of function calls - also 0 is the EMPTY_SPACE element so there's no point in removing it
                        if (positionTile.Equals(Point.Zero) == false)
                        {
                            GameBase.ptr.MapManager.CurrentMap.SetMapElement(MapLayer.Obstacle, 0, PositionTile);
                        }

                        // add new position
                        if (isAlive())
                        {
                            GameBase.ptr.MapManager.CurrentMap.SetMapElement(MapLayer.Obstacle, (int)ObstacleType.PathfindingMoving, value);
                        }
                    }
                }
                positionTile = value;
            }
        }

        /// <summary>
        /// Combines the obstacle flags into a bit mask; for example IsFixedObstacle plus
        /// IsSightObstacle gives PathfindingFixed | Sight, and no flags gives None.
        /// </summary>
        public int ObstacleMask()
        {
            int mask = (int)ObstacleType.None;
            if (Flags.Get(EntityFlag.IsFixedObstacle))
            {
                mask |= (int)ObstacleType.PathfindingFixed;
            }
            if (Flags.Get(EntityFlag.IsMovingObstacle))
            {
                mask |= (int)ObstacleType.PathfindingMoving;
            }
            if (Flags.Get(EntityFlag.IsSightObstacle))
            {
                mask |= (int)ObstacleType.Sight;
            }
            return mask;
        }

        /// <summary>
        /// Weapon range applies while a weapon has rounds in its clip; with no weapon, no weapons
        /// component or an empty clip, the DB AttackRange is used. HasWeapon is tested first, so
        /// AmmoInClip is never reached without a weapons component.
        /// </summary>
        public int attackRange()
        {
            if (HasWeapon() && AmmoInClip() > 0)
            {
                return MaxWeaponRange();
            }
            return AttackRange;
        }

        /// <summary>
        /// Compares straight-line world distance with attackRange inclusively; targets 30 and 40
        /// units apart on the two axes are 50 away, so a range of 50 counts as in range.
        /// </summary>
        public bool withinAttackRange(Entity entity)
        {
            float dist = (Position - entity.Position).Length();
            return dist <= attackRange();
        }

        /// <summary>
        /// Map inhabitants are shifted by the map manager's scroll offset; other entities sit at
        /// Position plus DrawOffset.
        /// </summary>
        public Vector2 screenPosition()
        {
            Vector2 sp = Position + DrawOffset;
            if (Flags.Get(EntityFlag.IsMapInhabitant) && GameBase.ptr.MapManager != null)
            {
                sp -= GameBase.ptr.MapManager.DrawOffset;
            }
            return sp;
        }

        public bool BoundsIntersects(Entity e)
        {
            return bounds().Intersects(e.bounds());
        }

        public bool PointInsideBounds(Point p)
        {
            return bounds().Contains(p) == true;
        }

        public bool PointInsideBounds(int x, int y)
        {
            return bounds().Contains(x, y) == true;
        }

        float radius()
        {
            return BoundsRadius * Scale;
        }

        /// <summary>
        /// A square of side twice the scaled radius centred on Position, with coordinates truncated
        /// to int; BoundsRadius 8, Scale 1.5 and Position (100, 50) give r = 12 and Rectangle(88,
        /// 38, 24, 24).
        /// </summary>
        public Rectangle bounds()
        {
            float r = radius();
            return Temp.Rectangle((int)(Position.X - r), (int)(Position.Y - r), (int)(r * 2), (int)(r * 2));
        }

        /// <summary>
        /// Uses Origin and TextureSize as given, ignoring Scale and Rotation.
        /// </summary>
        public Rectangle boundsFromTexture()
        {
            return Temp.Rectangle((int)(Position.X - Origin.X), (int)(Position.Y - Origin.Y), (int)TextureSize.X, (int)TextureSize.Y);
        }

        /// <summary>
        /// The texture rectangle placed at the screen position instead of the world position;
        /// PlaySound3d uses it to test whether the entity is on screen.
        /// </summary>
        public Rectangle screenBounds()
        {
            Vector2 sp = screenPosition();
            return Temp.Rectangle((int)(sp.X - Origin.X), (int)(sp.Y - Origin.Y), (int)TextureSize.X, (int)TextureSize.Y);
        }

        /// <summary>
        /// HitPoints is not clamped, so it can drop below zero.
        /// </summary>
        public void OnReduceHitPoints(int hitPointsReduction)
        {
            HitPoints -= hitPointsReduction;

            // Blood drops are 2 on a kill, otherwise 0 below 5 damage, 1 for 5 to 10 and 2 above
            // 10; 7 damage to 20 hit points leaves 13, one drop and a flinch.
            GameBase.ptr.MapManager.CurrentMap.CreateBloodDrops(Position, !isAlive() ? 2 : (hitPointsReduction < 5 ? 0 : (hitPointsReduction > 10 ? 2 : 1)));

            if (isAlive())
            {
                // A surviving entity needs an AnimUpperBody animation component here, since the
                // result is used without a null check.
                GetAnimationComponent(ComponentCommonNames.AnimUpperBody).SetAnimation("flinch");
            }
            else
            {
                // On a kill the corpse effect is created, OnDelete fires while the handler
                // component still exists, and deleteMe lets the owning EntityManager remove the
                // entity when it checks the flag in Update.
                GameBase.ptr.MapManager.CurrentMap.CreateEntityFallDownDead(this);
                OnEvent(Event.OnDelete);
                GC.SuppressFinalize(this);
                State.deleteMe(true);
            }
        }

        /// <summary>
        /// Zero and negative hit points both count as dead.
        /// </summary>
        public bool isAlive()
        {
            return HitPoints > 0;
        }

        public bool isLoot()
        {
            return Flags.Get(EntityFlag.IsLoot);
        }

        public bool isDoor()
        {
            return Flags.Get(EntityFlag.IsDoor);
        }

        /// <summary>
        /// The player counts as an ally, as do allied troopers and civilians.
        /// </summary>
        public bool IsAlly()
        {
            return IsAllyCivilian() || IsAllyTrooper() || isPlayer();
        }

        public bool IsAllyTrooper()
        {
            return Flags.Get(EntityFlag.IsAllyTrooper);
        }

        public bool IsAllyCivilian()
        {
            return Flags.Get(EntityFlag.IsAllyCivilian);
        }

        public bool IsEnemy()
        {
            return Flags.Get(EntityFlag.IsEnemy);
        }

        public bool isPlayer()
        {
            return Flags.Get(EntityFlag.IsPlayer);
        }

        /// <summary>
        /// These three act on the State of the component stored under componentName.
        /// </summary>
        public void CanUpdate(string componentName, bool f)
        {
            Get(componentName).State.canUpdate(f);
        }

        public void CanDraw(string componentName, bool f)
        {
            Get(componentName).State.canDraw(f);
        }

        public void DeleteMe(string componentName, bool f)
        {
            Get(componentName).State.deleteMe(f);
        }

        /// <summary>
        /// Plays at a fixed full volume, and only for map inhabitants whose screen bounds are on
        /// screen; off-screen and non-map entities make no sound.
        /// </summary>
        public void PlaySound3d(string soundName, bool randomVariation)
        {
            if (Flags.Get(EntityFlag.IsMapInhabitant) && MathsHelper.IsOnScreen(screenBounds()))
            {
                float volume = 1.0f;
                if (randomVariation)
                {
                    GameBase.ptr.AudioManager.PlaySoundVariation(soundName, volume);
                }
                else
                {
                    GameBase.ptr.AudioManager.PlaySound(soundName, volume);
                }
            }
        }

        /// <summary>
        /// Returns false when no mover is cached; SetDestination and SetDirection below have no
        /// such check.
        /// </summary>
        public bool IsMoving()
        {
            return SpatialTranslation2DMoveBaseComponentLookup != null && SpatialTranslation2DMoveBaseComponentLookup.IsMoving();
        }

        public void SetDestination(Vector2 dest)
        {
            SpatialTranslation2DMoveBaseComponentLookup.SetDestination(dest);
        }

        public void SetDirection(Vector2 dir)
        {
            SpatialTranslation2DMoveBaseComponentLookup.SetDirection(dir);
        }

        /// <summary>
        /// Entities without IsMovingObstacle get true for any other position. Staying within the
        /// current tile is allowed, and entering a tile with a fixed obstacle is not; non-players
        /// are also stopped by tiles holding moving obstacles, while players pass them. The result
        /// is kept in IsBlocked, which MoveTo reads to choose its pathfinding mask.
        /// </summary>
        public bool CanMoveTo(Vector2 position)
        {
            // can't move if same position - no point
            if (position == Position)
            {
                return false;
            }

            if (Flags.Get(EntityFlag.IsMovingObstacle))
            {
                Point newPositionTile = GameBase.ptr.MapManager.CurrentMap.WorldToMap(position);
                // IsBlocked is cleared before each check so an earlier block does not persist once
                // the next tile is clear.
                Flags.Set(EntityFlag.IsBlocked, false);
                if (!newPositionTile.Equals(PositionTile))
                {
                    if (GameBase.ptr.MapManager.CurrentMap.IsObstacle(newPositionTile, (int)ObstacleType.PathfindingFixed) || (!isPlayer() && GameBase.ptr.MapManager.CurrentMap.IsObstacle(newPositionTile, (int)ObstacleType.PathfindingMoving)))
                    {
                        Flags.Set(EntityFlag.IsBlocked, true);
                    }
                }
                return !Flags.Get(EntityFlag.IsBlocked);
            }
            return true;
        }

        /// <summary>
        /// Reuses the cached mover if it is of this kind (or derives from it) by updating it;
        /// otherwise a new one is added and becomes the cached mover. SetSpeed and the MoveTo
        /// helpers below follow the same pattern with their own mover kinds.
        /// </summary>
        public void Move(float speed, Vector2 direction)
        {
            if (SpatialTranslation2DMoveBaseComponentLookup != null)
            {
                if (SpatialTranslation2DMoveBaseComponentLookup is SpatialTranslation2DMoveComponent)
                {
                    SpatialTranslation2DMoveComponent c = SpatialTranslation2DMoveBaseComponentLookup as SpatialTranslation2DMoveComponent;
                    c.SetDirection(direction);
                    c.SetSpeed(speed);
                    return;
                }
            }
            Add(new SpatialTranslation2DMoveComponent(this, speed, direction));
        }

        public void SetSpeed(float speed)
        {
            if (SpatialTranslation2DMoveBaseComponentLookup != null)
            {
                if (SpatialTranslation2DMoveBaseComponentLookup is SpatialTranslation2DMoveDirectionComponent)
                {
                    SpatialTranslation2DMoveDirectionComponent c = SpatialTranslation2DMoveBaseComponentLookup as SpatialTranslation2DMoveDirectionComponent;
                    c.SetSpeed(speed);
                    return;
                }
            }
            Add(new SpatialTranslation2DMoveDirectionComponent(this, speed));
        }

        public void MoveToTrivial(float speed, Vector2 destination)
        {
            if (SpatialTranslation2DMoveBaseComponentLookup != null)
            {
                if (SpatialTranslation2DMoveBaseComponentLookup is SpatialTranslation2DMoveToTrivialComponent)
                {
                    SpatialTranslation2DMoveToTrivialComponent c = SpatialTranslation2DMoveBaseComponentLookup as SpatialTranslation2DMoveToTrivialComponent;
                    c.SetDestination(destination);
                    c.SetSpeed(speed);
                    return;
                }
            }
            Add(new SpatialTranslation2DMoveToTrivialComponent(this, speed, destination));
        }

        public void MoveToLine(float speed, Vector2 destination)
        {
            if (SpatialTranslation2DMoveBaseComponentLookup != null)
            {
                if (SpatialTranslation2DMoveBaseComponentLookup is SpatialTranslation2DMoveToLineComponent)
                {
                    SpatialTranslation2DMoveToLineComponent c = SpatialTranslation2DMoveBaseComponentLookup as SpatialTranslation2DMoveToLineComponent;
                    c.SetSpeed(speed);
                    c.SetDestination(destination);
                    return;
                }
            }
            Add(new SpatialTranslation2DMoveToLineComponent(this, speed, destination));
        }

        public void MoveToWaypoints(float speed, List<Vector2> path)
        {
            if (SpatialTranslation2DMoveBaseComponentLookup != null)
            {
                if (SpatialTranslation2DMoveBaseComponentLookup is SpatialTranslation2DMoveToWaypointsComponent)
                {
                    var c = SpatialTranslation2DMoveBaseComponentLookup as SpatialTranslation2DMoveToWaypointsComponent;
                    c.SetSpeed(speed);
                    c.SetPath(path);
                    return;
                }
            }
            Add(new SpatialTranslation2DMoveToWaypointsComponent(this, speed, path));
        }

        /// <summary>
        /// Returns false and changes nothing when already at destPosition. Map inhabitants walk
        /// straight when the tile line to the target crosses no pathfinding obstacles, and
        /// otherwise follow waypoints from the PathFinder; a null path returns false and leaves the
        /// current mover as it is. An entity flagged IsBlocked also treats moving obstacles as
        /// blocking, so it routes around other units. Non-map entities always go in a straight
        /// line.
        /// </summary>
        public bool MoveTo(Vector2 destPosition, float speed)
        {
            if (!Position.Equals(destPosition))
            {
                if (Flags.Get(EntityFlag.IsMapInhabitant))
                {
                    Point tileLocation = GameBase.ptr.MapManager.CurrentMap.WorldToMap(destPosition);

                    int pathfindingFlag = (int)ObstacleType.PathfindingFixed;
                    if (Flags.Get(EntityFlag.IsBlocked))
                    {
                        pathfindingFlag |= (int)ObstacleType.PathfindingMoving;
                    }

                    if (GameBase.ptr.MapManager.CurrentMap.LineOfSightNumPathfindingObstacleTiles(PositionTile, tileLocation, true, pathfindingFlag) == 0)
                    {
                        MoveToLine(speed, destPosition);
                        return true;
                    }
                    else
                    {
                        List<Vector2> path = GameBase.ptr.MapManager.PathFinder.FindPath(PositionTile, tileLocation, pathfindingFlag);
                        bool result = null != path;
                        if (result)
                        {
                            MoveToWaypoints(speed, path);
                        }
                        return result;
                    }
                }
                else
                {
                    MoveToLine(speed, destPosition);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds a gravity mover without checking for or reusing an existing mover.
        /// </summary>
        public void MoveGravity(Vector2 speed, Rectangle bounds)
        {
            Add(new SpatialTranslation2DMoveGravityComponent(this, speed, bounds));
        }

        /// <summary>
        /// Interpolates from the current Position; the overload below defaults to smoothstep,
        /// stopping on finish and a deleteAfterPlayCount of 0.
        /// </summary>
        public void MoveToInterpolate(int speed, Vector2 destination, MathsHelper.InterpolateType interpolateType, InterpolateComponentOnFinish onFinish, int deleteAfterPlayCount)
        {
            Add(new InterpolatePositionComponent(this, destination, Position, interpolateType, onFinish, true, deleteAfterPlayCount, speed));
        }

        public void MoveToInterpolate(int speed, Vector2 destination)
        {
            MoveToInterpolate(speed, destination, MathsHelper.InterpolateType.InterpolateSmoothstep, InterpolateComponentOnFinish.OnFinishStop, 0);
        }

        public void StopMoving()
        {
            if (SpatialTranslation2DMoveBaseComponentLookup != null)
            {
                SpatialTranslation2DMoveBaseComponentLookup.StopMoving();
            }
        }

        public void StartBob()
        {
            Add(new SpatialTranslation2DMoveBobComponent(this));
        }
        
        /// <summary>
        /// Stops movement, AI and flashing and hides the entity from the game, but does not flag it
        /// for deletion.
        /// </summary>
        public void PrepareToDie()
        {
            if (IsMoving())
            {
                StopMoving();
            }
            if (IsAI())
            {
                StopAI();
            }
            if (IsFlashing())
            {
                StopFlashing();
            }
            State.isVisibleToGame(false);
        }

        public void StartFlashing(int durationMS)
        {
            StartFlashing(durationMS, 0);
        }

        /// <summary>
        /// Alpha bounces between its current value and 1 - Alpha, e.g. between 1 and 0 from full
        /// opacity or between 0.7 and 0.3 from 0.7. Stored under the flash key, so starting again
        /// replaces the running flash.
        /// </summary>
        public void StartFlashing(int durationMS, int deleteAfterPlayCount)
        {
            Add(ComponentCommonNames.flash, new InterpolateAlphaComponent(this, 1.0f - Alpha, Alpha, MathsHelper.InterpolateType.InterpolateSmoothstep, InterpolateComponentOnFinish.OnFinishBounce, true, deleteAfterPlayCount, durationMS));
        }

        public void FlashOnce(int durationMS)
        {
            StartFlashing(durationMS, 2);
        }

        public bool IsFlashing()
        {
            return components.ContainsKey(ComponentCommonNames.flash);
        }

        /// <summary>
        /// Alpha is reset to 1 whatever it was before flashing began.
        /// </summary>
        public void StopFlashing()
        {
            Remove(ComponentCommonNames.flash);
            Alpha = 1.0f;
        }

        public void FadeIn(int durationMS)
        {
            Alpha = 0.0f;
            Fade(durationMS, 1.0f, InterpolateComponentOnFinish.OnFinishStop);
        }

        public void FadeAndDie(int durationMS)
        {
            Fade(durationMS, 0.0f, InterpolateComponentOnFinish.OnFinishDie);
        }

        /// <summary>
        /// A zero or negative duration sets Alpha at once; otherwise a fade from the current Alpha
        /// to fadeTo runs under the fade key, replacing any fade in progress.
        /// </summary>
        public void Fade(int durationMS, float fadeTo, InterpolateComponentOnFinish onFinish)
        {
            if (durationMS > 0)
            {
                Add(ComponentCommonNames.fade, new InterpolateAlphaComponent(this, fadeTo, Alpha, MathsHelper.InterpolateType.InterpolateSmoothstep, onFinish, true, 0, durationMS));
            }
            else
            {
                Alpha = fadeTo;
            }
        }

        /// <summary>
        /// Unlike Fade, a zero or negative duration does nothing here, leaving Scale unchanged.
        /// </summary>
        public void ScaleInterpolate(int durationMS, float scaleTo, InterpolateComponentOnFinish onFinish)
        {
            if (durationMS > 0)
            {
                Add(ComponentCommonNames.scale, new InterpolateScaleComponent(this, scaleTo, Scale, MathsHelper.InterpolateType.InterpolateSmoothstep, onFinish, true, 0, durationMS));
            }
        }

        public void ScaleAndDie(int durationMS)
        {
            ScaleAndDie(durationMS, 0.0f);
        }

        /// <summary>
        /// ScaleAndDie covers that case itself by flagging the entity for deletion immediately.
        /// </summary>
        public void ScaleAndDie(int durationMS, float scaleTo)
        {
            if (durationMS > 0)
            {
                ScaleInterpolate(durationMS, scaleTo, InterpolateComponentOnFinish.OnFinishDie);
            }
            else
            {
                State.deleteMe(true);
            }
        }

        /// <summary>
        /// Returns null both when the name is absent and when the component stored there is not an
        /// AnimatedTexture2DComponent.
        /// </summary>
        public AnimatedTexture2DComponent GetAnimationComponent(string name)
        {
            if (ContainsKey(name))
            {
                return Get(name) as AnimatedTexture2DComponent;
            }
            return null;
        }

        /// <summary>
        /// The text helpers need a DrawStringComponent to have been added.
        /// </summary>
        public void SetText(string str)
        {
            DrawStringComponentLookup.SetText(str);
        }

        public void SetFont(FontType fontType)
        {
            DrawStringComponentLookup.SetFont(fontType);
        }

        public void SetJustification(StringJustified justified)
        {
            DrawStringComponentLookup.SetJustification(justified);
        }

        /// <summary>
        /// IsAI and StopAI work by the fsm key, whereas AIActive and SetFsmState go through the
        /// cached FiniteStateMachineComponent.
        /// </summary>
        public bool IsAI()
        {
            return components.ContainsKey(ComponentCommonNames.fsm);
        }

        /// <summary>
        /// Pauses or resumes the FSM through its canUpdate state without removing it.
        /// </summary>
        public void AIActive(bool f)
        {
            FiniteStateMachineComponentLookup.State.canUpdate(f);
        }

        public void StopAI()
        {
            Remove(ComponentCommonNames.fsm);
        }

        public void SetFsmState(object newState)
        {
            FiniteStateMachineComponentLookup.Set(newState);
        }

        /// <summary>
        /// An existing delay is extended by adding to its DelayInMs, so 300 added to a delay
        /// holding 200 leaves 500; otherwise a new DelayComponent starts with the given delay.
        /// </summary>
        public void AddDelay(int _delayInMs)
        {
            if (DelayComponentLookup != null)
            {
                DelayComponentLookup.DelayInMs += _delayInMs;
            }
            else
            {
                Add(new DelayComponent(this, _delayInMs));
            }
        }

        /// <summary>
        /// Uses the unscaled BoundsRadius of both entities, unlike bounds(), which applies Scale.
        /// </summary>
        public bool IntersectsWith(Entity target)
        {
            return MathsHelper.WithinRange(Position, target.Position, BoundsRadius + target.BoundsRadius);
        }

        /// <summary>
        /// Returns false when no weapons component is cached; the other weapon helpers forward
        /// without that check.
        /// </summary>
        public bool HasWeapon()
        {
            if (WeaponsComponentLookup == null)
            {
                return false;
            }
            return WeaponsComponentLookup.HasWeapon();
        }

        public int NumWeapons()
        {
            return WeaponsComponentLookup.NumWeapons();
        }

        public VariantContainer CurrentWeaponVariantContainer()
        {
            return WeaponsComponentLookup.CurrentWeaponVariantContainer;
        }

        public bool CanFire()
        {
            return WeaponsComponentLookup.CanFire();
        }

        public bool CanReload()
        {
            return WeaponsComponentLookup.CanReload();
        }

        public bool IsReloading()
        {
            return WeaponsComponentLookup.IsReloading();
        }

        public bool RequiresReloading()
        {
            return WeaponsComponentLookup.RequiresReloading();
        }

        public void AddAmmo(int amt)
        {
            WeaponsComponentLookup.AddAmmo(amt);
        }

        public void AddWeapon(string key)
        {
            WeaponsComponentLookup.AddWeapon(key);
        }

        public bool CanChangeWeapon()
        {
            return WeaponsComponentLookup.CanChangeWeapon();
        }

        public void PreviousWeapon()
        {
            WeaponsComponentLookup.PreviousWeapon();
        }

        public void NextWeapon()
        {
            WeaponsComponentLookup.NextWeapon();
        }

        public void StartReloading()
        {
            WeaponsComponentLookup.StartReloading();
        }

        public void FireWeapon(List<Entity> targets)
        {
            WeaponsComponentLookup.FireWeapon(targets);
        }

        public int AmmoInClip()
        {
            return WeaponsComponentLookup.AmmoInClip();
        }

        public int TotalAmmo()
        {
            return WeaponsComponentLookup.TotalAmmo();
        }

        public int MaxWeaponRange()
        {
            return WeaponsComponentLookup.MaxWeaponRange();
        }

        public int EffectiveWeaponRange()
        {
            return WeaponsComponentLookup.EffectiveWeaponRange();
        }

        /// <summary>
        /// Creates the event handler component on first use, once, under the eventHandler key.
        /// </summary>
        void AddEventHandlerComponent()
        {
            if (!ContainsKey(ComponentCommonNames.eventHandler))
            {
                Add(ComponentCommonNames.eventHandler, new EventHandlerComponent(this));
            }
        }

        public void RemoveEventHandler()
        {
            Remove(ComponentCommonNames.eventHandler);
        }

        public void AddEvent(Event key, EventHandler e)
        {
            AddEvent(key, e, EventArgs.Empty);
        }

        /// <summary>
        /// The handler component is ensured first so EventHandlerComponentLookup is set before it
        /// is used.
        /// </summary>
        public void AddEvent(Event key, EventHandler e, EventArgs args)
        {
            AddEventHandlerComponent();
            EventHandlerComponentLookup.Add(key, e, args);
        }

        /// <summary>
        /// The handler is registered for key, then a DelayedEventComponent goes under the single
        /// delayedEvent key, so scheduling another delayed event replaces the pending one's
        /// component; args reach that component, not the registration.
        /// </summary>
        public void AddDelayedEvent(int delayInMs, Event key, EventArgs args, EventHandler e)
        {
            AddEvent(key, e);
            Add(ComponentCommonNames.delayedEvent, new DelayedEventComponent(this, delayInMs, key, args));
        }

        /// <summary>
        /// Does nothing when no event handler component exists, so events raised before any
        /// AddEvent are dropped.
        /// </summary>
        public void OnEvent(Event key, EventArgs args)
        {
            if (ContainsKey(ComponentCommonNames.eventHandler))
            {
                EventHandlerComponentLookup.OnEvent(key, args);
            }
        }

        public void OnEvent(Event key)
        {
            if (ContainsKey(ComponentCommonNames.eventHandler))
            {
                EventHandlerComponentLookup.OnEvent(key);
            }
        }

        /// <summary>
        /// Every flag is still false when the constructors call this, so the Position and
        /// PositionTile assignments leave the map alone; HitPoints here is overwritten by
        /// InitDataMembersFromDB.
        /// </summary>
        void InitDataMembers()
        {
            Position = new Vector2();
            PositionTile = new Point();
            PreviousPosition = new Vector2();
            Origin = new Vector2();
            TextureSize = new Vector2();
            Scale = 1.0f;
            Rotation = 0.0f;
            RotationUpperBody = 0.0f;
            Alpha = 1.0f;
            Color = Color.White;
            SpriteEffects = SpriteEffects.None;
            HitPoints = 1000;
            AIOrder = AIOrder.Follow;
            UiState = UiState.Unhighlighted;
            DrawOffset = new Vector2();
        }

        /// <summary>
        /// Only hitPointsMax has a fallback (10000); the other keys are read from the container
        /// directly.
        /// </summary>
        void InitDataMembersFromDB()
        {
            BoundsRadius = VariantsDB.GetFloat(VariantCommonNames.boundsRadius);
            RotationSpeed = VariantsDB.GetFloat(VariantCommonNames.rotationSpeed);
            HitPoints = VariantsDB.ContainsKey(VariantCommonNames.hitPointsMax) ? VariantsDB.GetInt(VariantCommonNames.hitPointsMax) : 10000;
            Speed = VariantsDB.GetFloat(VariantCommonNames.speed);
            AttackRange = VariantsDB.GetInt(VariantCommonNames.attackRange);
            SightRange = VariantsDB.GetInt(VariantCommonNames.sightRange);
        }

        /// <summary>
        /// Role flags come from substrings of Name, with IsEnemy needing the "zombie" prefix, so
        /// "zombie_door" would be both IsEnemy and IsDoor. The four map flags come from the
        /// variants and default to false when a key is absent. Clear runs first, so any flag set
        /// since is lost.
        /// </summary>
        void InitFlags()
        {
            Flags.Clear();

            Flags.Set(EntityFlag.IsEnemy, Name.StartsWith("zombie"));
            Flags.Set(EntityFlag.IsPlayer, Name.Contains("player"));
            Flags.Set(EntityFlag.IsAllyTrooper, Name.Contains("trooper"));
            Flags.Set(EntityFlag.IsAllyCivilian, Name.Contains("civilian"));
            Flags.Set(EntityFlag.IsDoor, Name.Contains("door"));
            Flags.Set(EntityFlag.IsLoot, Name.Contains("loot"));

            Flags.Set(EntityFlag.IsMapInhabitant, VariantsDB.ContainsKey(VariantCommonNames.IsMapInhabitant) ? VariantsDB.GetBool(VariantCommonNames.IsMapInhabitant) : false);
            Flags.Set(EntityFlag.IsFixedObstacle, VariantsDB.ContainsKey(VariantCommonNames.IsFixedObstacle) ? VariantsDB.GetBool(VariantCommonNames.IsFixedObstacle) : false);
            Flags.Set(EntityFlag.IsSightObstacle, VariantsDB.ContainsKey(VariantCommonNames.IsSightObstacle) ? VariantsDB.GetBool(VariantCommonNames.IsSightObstacle) : false);
            Flags.Set(EntityFlag.IsMovingObstacle, VariantsDB.ContainsKey(VariantCommonNames.IsMovingObstacle) ? VariantsDB.GetBool(VariantCommonNames.IsMovingObstacle) : false);
        }

        /// <summary>
        /// An empty key falls back to the component's own name. Remove runs before
        /// AddComponentLookup because Remove clears the slot for the old component's kind; in the
        /// other order a replacement of the same kind would lose its cached reference.
        /// </summary>
        public void Add(string str, Component component)
        {
            if (str == "")
            {
                str = component.name();
            }
            Remove(str); // in case we're in the middle of a loop and hence the components won't be removed
            AddComponentLookup(component);
            components.Set(str, component);
        }

        public void Add(Component component)
        {
            Add(component.name(), component);
        }

        public bool ContainsKey(string key)
        {
            return components.ContainsKey(key);
        }

        public Component Get(string str)
        {
            return components.Get(str);
        }

        /// <summary>
        /// Unknown keys are ignored.
        /// </summary>
        public void Remove(string str)
        {
            if (components.ContainsKey(str))
            {
                RemoveComponentLookup(Get(str));
                components.Remove(str);
            }
        }

        /// <summary>
        /// The lookup slot of each stored component is cleared with it, so the forwarding helpers
        /// need newly added components afterwards.
        /// </summary>
        public void Clear()
        {
            foreach (var pair in components)
            {
                RemoveComponentLookup(pair.Value);
            }
            components.Clear();
        }

        /// <summary>
        /// The first Update initialises state and raises OnCreate even when canUpdate is false, so
        /// handlers added right after construction see OnCreate on the entity's first Update.
        /// Components flagged during their own update are removed right after, in this same call.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (State.initialised() == false)
            {
                State.initialise();
                OnEvent(Event.OnCreate);
            }

            if (State.canUpdate())
            {
                components.Update(gameTime); // update all components before creating a list
                PurgeComponents();
            }
        }

        private void PurgeComponents()
        {
            // make a copy of the component keys so that components can be removed while iterating
            List<string> componentsToUpdate = new List<string>();
            foreach (var pair in components)
            {
                componentsToUpdate.Add(pair.Key);
            }

            // remove all components flagged for deletion - could already be removed during the loop
            foreach (var key in componentsToUpdate)
            {
                if (ContainsKey(key))
                {
                    Component component = Get(key);
                    if (component.State.deleteMe() == true)
                    {
                        Remove(key);
                    }
                }
            }
        }

        /// <summary>
        /// Components draw only while the entity's canDraw is set, independent of canUpdate.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (State.canDraw())
            {
                components.Draw(spriteBatch);
            }
        }

        public override string ToString()
        {
            return Name + " (" + unique_id + ")";
        }

        /// <summary>
        /// Returns what the component container reports, which EntityManager uses to stop passing
        /// input on.
        /// </summary>
        public bool HandleInput(InputState input)
        {
            return components.HandleInput(input);
        }

        #region data members

        Vector2 position;
        /// <summary>
        /// Starts at Point.Zero, which the PositionTile setter does not clear from the obstacle
        /// layer, so the first tile change only marks the new cell.
        /// </summary>
        Point positionTile;
        VariantContainer variantsDB;
        /// <summary>
        /// Created by the field initializer, before either constructor body runs.
        /// </summary>
        ComponentContainer components = new ComponentContainer();

        #endregion
    }
}
