/*
 * Three enemy behaviour states that an entity's state machine drives through Enter, Update and
 * Exit, moving between them by raising FsmEvent values with SetFsmState. The idle state polls the
 * current map for nearby enemies and asks to move toward a target. The melee and ranged states
 * pick the map's best target on Enter, read their timings and damage from the entity's VariantsDB,
 * and fall back to idle when the target is gone, dead or out of reach. The melee and ranged states
 * need Enter before Update, because their timers are only created there.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace _Core
{
    // we know the current state we are in and we also have a table of transitions for the state we are in (transitions are things we can do in the given state)

    
    


    public class EnemyIdleState : IFsmState
    {

        /// <summary>
        /// Created once with the state object and never reset in Enter, so its countdown carries
        /// over between visits to idle.
        /// </summary>
        Timer timeCheckTargetAwareness = new Timer(2000);

        public void Enter(Entity entity)
        {
            entity.GetAnimationComponent(ComponentCommonNames.Anim).SetAnimation("idle");

            

        }
        public void Exit(Entity entity) { }
        public virtual void Update(Entity entity, GameTime gameTime)
        {
            // The map query runs only on the updates when the timer reports it has fired, because
            // && skips it otherwise.
            if (timeCheckTargetAwareness.Update(gameTime) && GameBase.ptr.MapManager.CurrentMap.AnyEnemyNear(entity))
            {
                entity.SetFsmState(FsmEvent.EnemyMoveToAttackTarget);
                return;
            }
        }

    }

    public class EnemyAttackMeleeState : IFsmState
    {
        Timer timeToInflictDamage;
        Entity target;
        int meleeDamage;
        Timer timeCheckTargetAwareness = new Timer(2000);


        
        public void Enter(Entity entity)
        {
            target = GameBase.ptr.MapManager.CurrentMap.GetBestEnemyTarget(entity);
            timeToInflictDamage = new Timer(entity.VariantsDB.GetInt("melee_time"));
            entity.GetAnimationComponent(ComponentCommonNames.Anim).SetAnimation("melee");
            meleeDamage = entity.VariantsDB.GetInt("melee_damage");
        }

        public void Exit(Entity entity) { }

        public virtual void Update(Entity entity, GameTime gameTime)
        {
            // Checked on every update before any timing, so a target killed elsewhere ends the
            // attack at once.
            if (target == null || !target.isAlive())
            {
                entity.SetFsmState(FsmEvent.EnemyIdle);
                return;
            }

            // Damage lands only when the timer fires, and range is tested only then, so a target
            // that walks off between swings sends the enemy back to idle at the next swing.
            if (timeToInflictDamage.Update(gameTime))
            {
                if (entity.withinAttackRange(target))
                {
                    target.OnReduceHitPoints(meleeDamage);
                }
                else
                {
                    entity.SetFsmState(FsmEvent.EnemyIdle);
                }
                return;
            }
        }
    }



    public class EnemyAttackRangedState : IFsmState
    {
        Timer timeToFire;
        Entity target;

        public void Enter(Entity entity)
        {
            target = GameBase.ptr.MapManager.CurrentMap.GetBestEnemyTarget(entity);
            entity.GetAnimationComponent(ComponentCommonNames.Anim).SetAnimation("idle");
            timeToFire = new Timer(entity.VariantsDB.GetInt("ranged_fire_time"));
        }

        public void Exit(Entity entity) { }

        public virtual void Update(Entity entity, GameTime gameTime)
        {
            if (target == null || !target.isAlive())
            {
                entity.SetFsmState(FsmEvent.EnemyIdle);
                return;
            }
            

            // While in range, the entity turns toward the target on every update by at most
            // RotationSpeed; out of range it goes idle through the else branch.
            if (entity.withinAttackRange(target))
            {
                // turn to the target
                Vector2 dir = target.Position - entity.Position;
                
                // TurnToFace uses only the angle of dir from the origin, so dir needs no
                // normalizing for the turn.
                entity.Rotation = MathsHelper.TurnToFace(Vector2.Zero, dir, entity.Rotation, entity.RotationSpeed);

                // fire at target
                if (timeToFire.Update(gameTime))
                {

                    // because we are AI, we don't care how far away the shot if from really, because we can see the target we'll shoot, if the target is in range.
                    // but we shouldn't shoot if there is a wall in the way.
                    int obstacleMask = 3;
                    // The shot is dropped and the enemy goes idle if the tile line between the two
                    // holds any obstacle tiles under this mask, or if the map reports no clear
                    // line of sight.
                    if (0 != GameBase.ptr.MapManager.CurrentMap.LineOfSightNumPathfindingObstacleTiles(entity.PositionTile, target.PositionTile, true, obstacleMask)
                        || !GameBase.ptr.MapManager.CurrentMap.ClearLineOfSight(entity.Position, target.Position))
                    {
                        entity.SetFsmState(FsmEvent.EnemyIdle);
                        return;
                    }

                    // Normalized only after the turn, so the projectile is given a unit direction
                    // vector.
                    dir.Normalize();
                    SpriteSheet sheet = (GameBase.ptr.Database.Get(SpriteSheetDB.key) as SpriteSheetDB).Get("default");

                    GameBase.ptr.MapManager.CurrentMap.AddEntity(EntityFactory.CreateSpriteProjectile(entity, "projectile", entity.Position, dir, "zombie_projectile", sheet));
                    entity.GetAnimationComponent(ComponentCommonNames.Anim).SetAnimation("throw_projectile");

                }
            }
            else
            {
                entity.SetFsmState(FsmEvent.EnemyIdle);
            }
        }
    }
}
