/*
 * Groups state keys for enemies, an ally, the player and doors into one enum, numbered in
 * declaration order, so inserting a member renumbers every member after it.
 */
namespace _Core
{
    /// <summary>
    /// State keys passed to the finite state machine component.
    /// </summary>
    public enum FsmEvent
    {
        /// <summary>
        /// Pinned to zero, so an unset FsmEvent is EnemyIdle.
        /// </summary>
        EnemyIdle = 0,
        EnemyMoveToAttackTarget,
        EnemyAttackMelee,
        EnemyAttackRanged,
        EnemyProjectile,
        AllyBehaviour,
        EnemyChasePlayer,
        PlayerIdle,
        PlayerWalk,
        PlayerWalkFast,
        PlayerSneak,
        PlayerDig,
        PlayerPunch,
        PlayerEquipWeapon,
        PlayerThrowWeapon,
        PlayerThrowWeaponCharge,
        PlayerInteract,
        PlayerOpenWorldDoor,
        PlayerHide,
        PlayerThrowProjectileCharge,
        PlayerThrowProjectile,
        DoorClosed,
        DoorOpen,
    };
}
