/*
 * Moves an enemy toward the best target chosen on entry. It switches to a ranged or melee attack
 * state once in range, and to idle when the target dies or is lost. While aware of the target it
 * repaths as the target changes tile; when unaware, it walks to the last position it successfully
 * pathed to.
 */
namespace _Core {

    public class EnemyMoveToAttackTargetState : IFsmState {
        public EnemyMoveToAttackTargetState() {
        }

        public void Enter(Entity entity) {
            this.lastTargetPosition = Microsoft.Xna.Framework.Vector2.Zero;
            this.lastTargetTilePosition = Microsoft.Xna.Framework.Point.Zero;
            this.target = GameBase.ptr.MapManager.CurrentMap.GetBestEnemyTarget(entity);
            // Awareness is fixed here and rechecked only every 2000 ms in Update.
            this.isAwareOfTarget = GameBase.ptr.MapManager.CurrentMap.IsAwareOfEntity(entity, this.target);
        }

        public void Exit(Entity entity) {
            entity.StopMoving();
        }

        public void Update(Entity entity, Microsoft.Xna.Framework.GameTime gameTime) {
            if (this.target == null || !this.target.isAlive()) {
                entity.SetFsmState(FsmEvent.EnemyIdle);
                return;
            }

            if (entity.withinAttackRange(this.target)) {
                // Entities whose VariantsDB has a "rangedFire" entry attack at range; all others
                // attack in melee.
                if (entity.VariantsDB.ContainsKey("rangedFire")) {
                    entity.SetFsmState(FsmEvent.EnemyAttackRanged);
                }
                else {
                    entity.SetFsmState(FsmEvent.EnemyAttackMelee);
                }
                return;
            }

            if (this.timeCheckTargetAwareness.Update(gameTime)) {
                this.isAwareOfTarget = GameBase.ptr.MapManager.CurrentMap.IsAwareOfEntity(entity, this.target);
            }

            bool isRunning = entity.IsMoving() && !entity.Flags.Get(EntityFlag.IsBlocked);
            if (this.isAwareOfTarget) {
                bool wasBlocked = entity.IsMoving() && entity.Flags.Get(EntityFlag.IsBlocked);
                // Repath at once when blocked while moving; otherwise only when the 3000 ms timer
                // fires and the target has moved to a new tile since the last successful path.
                if ((wasBlocked || this.timeUntilRecalculatePath.Update(gameTime)) && (wasBlocked || !this.lastTargetTilePosition.Equals(this.target.PositionTile))) {
                    isRunning = entity.MoveTo(this.target.Position, entity.Speed);
                    if (isRunning) {
                        // Recorded only on success, so the last-known position is always one that
                        // MoveTo accepted.
                        this.lastTargetPosition = this.target.Position;
                        this.lastTargetTilePosition = this.target.PositionTile;
                    }
                }
            }
            else if (!entity.PositionTile.Equals(this.lastTargetTilePosition) && this.lastTargetTilePosition != Microsoft.Xna.Framework.Point.Zero) {
                if (!entity.IsMoving()) {
                    isRunning = entity.MoveTo(this.lastTargetPosition, entity.Speed);
                    if (!isRunning) {
                        entity.SetFsmState(FsmEvent.EnemyIdle);
                    }
                }
                else if (entity.Flags.Get(EntityFlag.IsBlocked)) {
                    entity.SetFsmState(FsmEvent.EnemyIdle);
                }
            }
            else {
                entity.SetFsmState(FsmEvent.EnemyIdle);
                isRunning = false;
            }

            entity.GetAnimationComponent(ComponentCommonNames.Anim).SetAnimation(isRunning ? "walk" : "idle");
        }

        private Microsoft.Xna.Framework.Vector2 lastTargetPosition;
        private Microsoft.Xna.Framework.Point lastTargetTilePosition;
        private Timer timeUntilRecalculatePath = new Timer(3000);
        private Timer timeCheckTargetAwareness = new Timer(2000);
        private Entity target;
        private bool isAwareOfTarget;
    }

}
