/*
 * Entity flags numbered from zero; Max is eleven, the count of the other values.
 */
namespace _Core
{
    public enum EntityFlag
    {
        IsPlayer = 0,
        IsAllyTrooper,
        IsAllyCivilian,
        IsEnemy,
        IsDoor,
        IsLoot,
        IsBlocked,
        IsMapInhabitant,
        IsFixedObstacle,
        IsSightObstacle,    
        IsMovingObstacle,    
        Max
    };
}
