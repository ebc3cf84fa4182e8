/*
 * Four weapon upgrade kinds, from Damage at zero to Reload_Time at three.
 */
namespace _Core
{
    public enum WeaponUpgrade
    {
        Damage = 0,
        Ammo_Capacity,
        Rate_Of_Fire,
        Reload_Time,
    };
}
