/*
 * Drives an allied entity each frame: it follows the player when ordered to, keeps or reacquires
 * an enemy target, turns its upper body toward that target and fires when in range and the aim ray
 * hits. Legs and upper body animate separately, so "Anim" reflects movement while "AnimUpperBody"
 * shows aiming or mirrors movement.
 */
namespace _Core {

    public class AllyBehaviourState : IFsmState {
        public AllyBehaviourState(EntityPointer _player) {
            this.player = _player;
        }

        public void Enter(Entity entity) {
            this.target = null;
            entity.GetAnimationComponent(ComponentCommonNames.Anim).SetAnimation("walk");
            entity.GetAnimationComponent(ComponentCommonNames.AnimUpperBody).SetAnimation("walk");
        }

        public void Exit(Entity entity) {
            entity.StopMoving();
        }

        /// <summary>
        /// Called only while target is set. Beyond MaxWeaponRange it never fires, inside
        /// EffectiveWeaponRange it always does, and in between it fires only when GetInt(5) returns
        /// 0.
        /// </summary>
        public bool ShallIFire(Entity entity) {
            float distToTarget = (entity.Position - this.target.Position).Length();
            if (distToTarget > entity.MaxWeaponRange()) {
                return false;
            }
            if (distToTarget < entity.EffectiveWeaponRange()) {
                return true;
            }
            return 0 == GameBase.ptr.Rand.GetInt(5);
        }

        public void Update(Entity entity, Microsoft.Xna.Framework.GameTime gameTime) {
            bool isRunning = entity.IsMoving() && !entity.Flags.Get(EntityFlag.IsBlocked);

            bool followingPlayer = AIOrder.Follow == entity.AIOrder;
            if (followingPlayer) {
                // While engaged, the follow distance doubles to 300, so the ally lets the player
                // get further away before moving.
                float distanceToPlayer = (null != this.target) ? 300 : 150;
                if (null != this.player.e && this.player.e.isAlive()) {
                    if ((this.player.e.Position - entity.Position).Length() > distanceToPlayer) {
                        // This timer ticks only on frames spent out of range, so its 2000 ms
                        // counts only that time; it starts at zero, so the first such frame paths
                        // at once.
                        if (this.timeUntilRecalculatePath.Update(gameTime)) {
                            isRunning = entity.MoveTo(this.player.e.Position, entity.Speed);
                        }
                    }
                    else if (entity.IsMoving()) {
                        entity.StopMoving();
                        isRunning = false;
                    }
                }
            }

            if (null != this.target && !this.target.isAlive()) {
                this.target = null;
            }
            // Because of short-circuiting, the target timer counts down only while the entity is
            // armed and has no target; an entity with no ammo keeps a null target.
            if (entity.HasWeapon() && null == this.target && this.timeUntilCheckZombieTarget.Update(gameTime)) {
                this.target = (entity.HasWeapon() && entity.TotalAmmo() > 0) ? GameBase.ptr.MapManager.CurrentMap.GetBestEnemyTarget(entity) : null;
            }
            if (null != this.target) {
                entity.GetAnimationComponent(ComponentCommonNames.AnimUpperBody).SetAnimation("aim");
                Microsoft.Xna.Framework.Vector2 fwd = Microsoft.Xna.Framework.Vector2.Normalize(this.target.Position - entity.Position);
                entity.RotationUpperBody = MathsHelper.TurnToFace(Microsoft.Xna.Framework.Vector2.Zero, fwd, entity.RotationUpperBody, entity.RotationSpeed);
                if (entity.CanFire() && this.ShallIFire(entity) && GameBase.ptr.MapManager.CurrentMap.ClearLineOfSight(entity.Position, this.target.Position)) {
                    Microsoft.Xna.Framework.Vector2 start = entity.Position;
                    // The ray follows the current upper-body rotation, so the ally fires only once
                    // TurnToFace has swung its aim across the target's bounds.
                    Microsoft.Xna.Framework.Vector2 end = start + Microsoft.Xna.Framework.Vector2.Normalize(MathsHelper.AngleToVector(entity.RotationUpperBody)) * entity.MaxWeaponRange();
                    Microsoft.Xna.Framework.Vector2 intersection;
                    if (MathsHelper.Intersects(start, end, this.target.bounds(), out intersection)) {
                        this.targets.Clear();
                        this.targets.Add(this.target);
                        entity.FireWeapon(this.targets);
                    }
                }
            }
            else {
                entity.GetAnimationComponent(ComponentCommonNames.AnimUpperBody).SetAnimation(entity.IsMoving() ? "walk" : "idle");
                // Without a target, the upper body snaps back to the body's facing.
                entity.RotationUpperBody = entity.Rotation;
            }

            entity.GetAnimationComponent(ComponentCommonNames.Anim).SetAnimation(isRunning ? "walk" : "idle");
        }

        private Timer timeUntilRecalculatePath = new Timer(2000);
        private Timer timeUntilCheckZombieTarget = new Timer(2000);
        private Entity target;
        private System.Collections.Generic.List<Entity> targets = new System.Collections.Generic.List<Entity>();
        private EntityPointer player;
    }

}
