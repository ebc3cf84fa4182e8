/*
 * Holds an entity's weapons and ammunition and carries out firing and reloading. weaponKeys and
 * ammo are parallel lists indexed by currentWeaponIndex, which is -1 until the first weapon is
 * added. Per-weapon stats come from the variant database when a weapon is selected. Reloading and
 * recoil are tracked through the owner's upper-body animation: StartReloading plays "reload" for
 * reloadTime, and Update moves rounds into the clip once that animation has been replaced.
 * FireWeapon spends one round, casts a line along the upper-body rotation and damages the nearest
 * entity unless the map bounds are closer.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace _Core
{
    public class WeaponsComponent : Component, IUpdateable
    {
        /// <summary>
        /// Index i in weaponKeys and in ammo refers to the same weapon: its key and its reserve
        /// rounds.
        /// </summary>
        List<string> weaponKeys = new List<string>();
        int currentWeaponIndex = -1;
        List<int> ammo = new List<int>();

        /// <summary>
        /// Rounds ready to fire, kept apart from the reserve held in ammo.
        /// </summary>
        int ammoInClip;
        int clipCapacity;

        int maxWeaponRange;
        int effectiveWeaponRange;

        int reloadTime;
        bool isReloading;

        /// <summary>
        /// Cooldown after a shot, counted down in Update. Firing is allowed again once it reaches
        /// zero or below.
        /// </summary>
        int timeUntilCanFireInMs;

        public VariantContainer CurrentWeaponVariantContainer { get; private set; }

        public override string name() { return ComponentCommonNames.weapon; }

        public WeaponsComponent(Entity _EntityOwner) : base(_EntityOwner) { }

        public void Update(GameTime gameTime)
        {
            if (timeUntilCanFireInMs > 0) { timeUntilCanFireInMs -= (int)gameTime.ElapsedGameTime.TotalMilliseconds; }

            if (isReloading)
            {
                // The reload completes once the upper-body animation is anything other than
                // "reload".
                if ( EntityOwner.GetAnimationComponent(ComponentCommonNames.AnimUpperBody).AnimName != "reload")
                {
                    isReloading = false;

                    int clipAmmoRequired = clipCapacity - ammoInClip;

                    // Takes at most the missing rounds from the reserve. Example: capacity 10, 3
                    // in clip, 50 in reserve gives a required amount of 7 and a clip of 10, then
                    // the reserve drops to 43.
                    if (ammo[currentWeaponIndex] < clipAmmoRequired)
                    {
                        clipAmmoRequired = ammo[currentWeaponIndex];
                    }            

                    ammoInClip += clipAmmoRequired;
                    ammo[currentWeaponIndex] -= clipAmmoRequired;
                }
            }
            else if( RequiresReloading() && CanReload())
            {
                StartReloading();
            }
        }

        public void AddWeapon(string key)
        {
            // A new key is appended with an empty reserve and becomes the current weapon.
            if (!weaponKeys.Contains(key))
            {
                weaponKeys.Add(key);
                ammo.Add(0);
                currentWeaponIndex = weaponKeys.Count - 1;
                ChangeWeapon();
            }

            // Ammo always goes to the current weapon, so for a key already held it goes to
            // whichever weapon is selected. Players get 200 rounds and other entities get 1000000.
            ammo[currentWeaponIndex] += EntityOwner.isPlayer() ? 200 : 1000000;
        }

        public bool HasWeapon() { return (-1 != currentWeaponIndex); }
        public int NumWeapons() { return weaponKeys.Count; }

        public bool CanChangeWeapon() { return (NumWeapons() > 1); }
        /// <summary>
        /// Firing needs a weapon, an expired cooldown, a non-empty clip and an upper body that is
        /// neither reloading nor recoiling.
        /// </summary>
        public bool CanFire() { return ( HasWeapon() && (timeUntilCanFireInMs <= 0) && !IsReloading() && !RequiresReloading() && !IsRecoiling() ); }
        /// <summary>
        /// Aiming means the upper-body "aim" animation has reached its end.
        /// </summary>
        public bool IsAiming() { return ((EntityOwner.GetAnimationComponent(ComponentCommonNames.AnimUpperBody).AnimName.Equals("aim")) && EntityOwner.GetAnimationComponent(ComponentCommonNames.AnimUpperBody).Finished()); }
        public bool CanReload() { return (HasWeapon() && !IsReloading() && !IsRecoiling() && (ammo[currentWeaponIndex] > 0) && !FullClip());  }
        /// <summary>
        /// This needs a weapon: with none, the index is -1 and the list access throws.
        /// </summary>
        public int TotalAmmo() { return ammo[currentWeaponIndex]; }
        public int AmmoInClip() { return ammoInClip; }
        public bool FullClip() { return (AmmoInClip() == clipCapacity); }
        public int MaxWeaponRange() { return maxWeaponRange; }
        public int EffectiveWeaponRange() { return effectiveWeaponRange; }
        public bool IsReloading() { return isReloading; }
        public bool IsRecoiling() { return EntityOwner.GetAnimationComponent(ComponentCommonNames.AnimUpperBody).AnimName == "recoil"; }
        public bool RequiresReloading() { return ( HasWeapon() && !IsReloading() && (0 == ammoInClip) ); }

        public void AddAmmo(int amt) { ammo[currentWeaponIndex] += amt; }

        void ChangeWeapon(int direction)
        {
            currentWeaponIndex += direction;
            // The index wraps at both ends: with 3 weapons, going back from 0 selects 2 and going
            // forward from 2 selects 0.
            if (currentWeaponIndex < 0) { currentWeaponIndex = weaponKeys.Count - 1; }
            else if (currentWeaponIndex == weaponKeys.Count) { currentWeaponIndex = 0; }

            ChangeWeapon();
        }

        void ChangeWeapon()
        {
            CurrentWeaponVariantContainer = (GameBase.ptr.Database.Get(VariantDB.key) as VariantDB).Get(weaponKeys[currentWeaponIndex]);
            maxWeaponRange = CurrentWeaponVariantContainer.GetInt("max_weapon_range");
            effectiveWeaponRange = CurrentWeaponVariantContainer.GetInt("effective_weapon_range");
            // Every switch gives a full clip of 10 without taking rounds from the reserve.
            ammoInClip = 10;
            clipCapacity = ammoInClip;
            reloadTime = CurrentWeaponVariantContainer.GetInt(WeaponUpgrade.Reload_Time.ToString());
            EntityOwner.PlaySound3d("change_weapon", false);
        }

        public void PreviousWeapon() { ChangeWeapon(-1); }
        public void NextWeapon() { ChangeWeapon(1); }

        public void StartReloading()
        {
            isReloading = true;
            // Passing reloadTime as the frame time makes the first frame of "reload" last that
            // many milliseconds.
            EntityOwner.GetAnimationComponent(ComponentCommonNames.AnimUpperBody).SetAnimation("reload", false, reloadTime);
            EntityOwner.PlaySound3d(CurrentWeaponVariantContainer.GetString(VariantCommonNames.audioReloadWeapon), false);
        }

        /// <summary>
        /// FireWeapon does not check CanFire itself; callers decide whether a shot is allowed.
        /// </summary>
        public void FireWeapon(List<Entity> targets)
        {
            // Each shot takes a round from the clip; the reserve pays for it at the next reload.
            ammoInClip--;

            // create fire effect
            GameBase.ptr.MapManager.CurrentMap.CreateWeaponFireEffect(EntityOwner);
            EntityOwner.PlaySound3d(CurrentWeaponVariantContainer.GetString(VariantCommonNames.audioFireWeapon), false);
            EntityOwner.GetAnimationComponent(ComponentCommonNames.AnimUpperBody).SetAnimation("recoil");

            // The rate-of-fire value becomes the cooldown in milliseconds before the next shot.
            timeUntilCanFireInMs = CurrentWeaponVariantContainer.GetInt(WeaponUpgrade.Rate_Of_Fire.ToString());

            var start = EntityOwner.Position;
            // The shot line runs from the owner's position along its upper-body rotation, for the
            // owner's maximum weapon range.
            var end = start + Vector2.Normalize(MathsHelper.AngleToVector(EntityOwner.RotationUpperBody)) * EntityOwner.MaxWeaponRange();

            Entity nearestIntEntity = null;
            if( 0 != targets.Count )
            {
                nearestIntEntity = MathsHelper.GetNearestIntersectingEntity( start, end, targets );
            }

            // holds the nearest intersection with the map's bounds (should only ever be one)
            Rectangle nearestIntRect = MathsHelper.GetNearestIntersectingRectangle(start, end, GameBase.ptr.MapManager.CurrentMap.GetBounds());

            bool hitEntity = false;
            bool hitWall = false;

            // When both are hit, the entity wins if its position is nearer than the centre of the
            // map-bounds rectangle.
            if (nearestIntRect != Rectangle.Empty && nearestIntEntity != null)
            {
                var distToEnt = (start - nearestIntEntity.Position).Length();

                Vector2 centre = new Vector2(MathsHelper.Center(nearestIntRect).X, MathsHelper.Center(nearestIntRect).Y);
                var distToInt = (start - centre).Length();

                if (distToEnt < distToInt) { hitEntity = true; } else { hitWall = true; }
            }
            else if (nearestIntEntity != null)
            {
                hitEntity = true;
            }
            else if (nearestIntRect != Rectangle.Empty)
            {
                hitWall = true;
            }

            if (hitEntity)
            {
                // The shot line is cut short at the entity that was hit.
                end = nearestIntEntity.Position;

                int damageAmt = CurrentWeaponVariantContainer.GetInt(WeaponUpgrade.Damage.ToString());

                nearestIntEntity.HitPoints -= damageAmt;
                var entityKilled = !nearestIntEntity.isAlive();
                
                if (entityKilled)
                {
                    if (CurrentWeaponVariantContainer.ContainsKey("thrown_back_by_impact"))
                    {
                        Vector2 impulse = end - start;
                        GameBase.ptr.MapManager.CurrentMap.CreateEntityThrownBack(nearestIntEntity, impulse);
                    }
                    else
                    {
                        GameBase.ptr.MapManager.CurrentMap.CreateEntityFallDownDead(nearestIntEntity);
                    }

                    // remove collideable if entity is dead
                    GameBase.ptr.MapManager.CurrentMap.SetMapElement(MapLayer.Obstacle, 0, nearestIntEntity.PositionTile);

                    // run ondelete on entity, e.g. incrementing kill count, etc
                    nearestIntEntity.OnEvent(Event.OnDelete);
                    System.GC.SuppressFinalize(nearestIntEntity);

                    nearestIntEntity.State.deleteMe(true);
                    EntityOwner.PlaySound3d(nearestIntEntity.VariantsDB.GetString(VariantCommonNames.audioDeathScream), false);
                }
                else
                {
                    nearestIntEntity.GetAnimationComponent(ComponentCommonNames.AnimUpperBody).SetAnimation( "flinch");
                }
                // The impact size is 2 for a kill. Otherwise it is 0 for damage below 2, 2 for
                // damage above 5 and 1 in between, so damage 3 gives 1.
                GameBase.ptr.MapManager.CurrentMap.CreateBloodyImpact(nearestIntEntity.Position, nearestIntEntity.Rotation, (entityKilled ? 2 : (damageAmt < 2 ? 0 : (damageAmt > 5 ? 2 : 1))));
            }

            if (hitWall)
            {
                // A wall hit is placed at the centre of the nearest bounds rectangle.
                var centre = MathsHelper.Center(nearestIntRect);
                end.X = centre.X;
                end.Y = centre.Y;
                GameBase.ptr.MapManager.CurrentMap.CreateWeaponImpact(end, 0.0f, 0);
            }

            start -= GameBase.ptr.MapManager.DrawOffset;
            end -= GameBase.ptr.MapManager.DrawOffset;
        }
    }
}
