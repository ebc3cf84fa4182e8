/*
 * Per-frame collision handling for a projectile: it deletes a projectile that leaves the map or
 * enters a fixed obstacle tile, and applies its damage to any opposing entity its bounds overlap.
 */
namespace _Core {

    public class ProjectileState : IFsmState {
        public ProjectileState(bool _firedByZombie) {
            this.firedByZombie = _firedByZombie;
        }

        public void Enter(Entity entity) {
        }

        public void Exit(Entity entity) {
        }

        public virtual void Update(Entity entity, Microsoft.Xna.Framework.GameTime gameTime) {
            if (!GameBase.ptr.MapManager.CurrentMap.InMap(entity.PositionTile) || GameBase.ptr.MapManager.CurrentMap.IsObstacle(entity.PositionTile, (int)ObstacleType.PathfindingFixed)) {
                entity.State.deleteMe(true);
                return;
            }

            // Zombie shots test against allies; all others test against enemies. Damage is read
            // from the projectile's variants under the WeaponUpgrade.Damage name, and a projectile
            // that hits the player is not deleted here.
            Entity intersect = this.firedByZombie ? GameBase.ptr.MapManager.CurrentMap.BoundsIntersectsWithAlly(entity) : GameBase.ptr.MapManager.CurrentMap.BoundsIntersectsWithEnemy(entity);
            if (null != intersect) {
                intersect.OnReduceHitPoints(entity.VariantsDB.GetInt(WeaponUpgrade.Damage.ToString()));
                if (!intersect.isPlayer()) {
                    entity.State.deleteMe(true);
                }
            }
        }

        private readonly bool firedByZombie;
    }

}
