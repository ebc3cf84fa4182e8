/*
 * VariantType lists the kinds of value a variant can hold. VariantCommonNames lists shared
 * property keys, from key at zero to AIOrder.
 */
namespace _Core
{
    /// <summary>
    /// Internal to the assembly; nine kinds, from STRING at zero to FLOAT at eight.
    /// </summary>
    internal enum VariantType
    {
        STRING,
        SPRITE_EFFECTS,
        BOOL,
        COLOR,
        VECTOR2,
        POINT,
        Rectangle,
        INT,
        FLOAT,
    };


    /// <summary>
    /// Members take implicit values in declaration order, so inserting one renumbers every later
    /// key, and any stored or cast numbers would then mean a different key.
    /// </summary>
    public enum VariantCommonNames
    {   
        key,
        title,
        description,
        position,
        positionTile,
        drawOffset,
        previousPosition,
        mapTilePosition,
        rotation,
        rotationUpperBody,
        rotationLowerBody,
        rotationHead,
        rotationSpeed,
        scale,
        origin,
        alpha,
        speed,
        spriteEffects,
        color,
        sightRange,
        attackRange,
        alwaysAwareRange,
        maxSightAwarenessRangeInDegrees,       
        textureSize,
        boundsRadius,
        combatStance,
        direction,
        UiState,
        texture,
        mapEditorTextureName,
        hudTextureName,
        shopTextureName,
        resourceMoney,
        resourceFood,
        resourceVaccine,
        resourcePopulation,
        turn,
        hitPoints,
        hitPointsMax,
        audioFireWeapon,
        audioReloadWeapon,
        audioDeathScream,
        audioWounded,
        IsMapInhabitant,
        IsFixedObstacle,
        IsMovingObstacle,
        IsSightObstacle,
        IsDestructable,
        IsCollideable,
        IsArmed,
        explodesOnDeath,
        rangedFire,
        AIOrder,
    };
}
