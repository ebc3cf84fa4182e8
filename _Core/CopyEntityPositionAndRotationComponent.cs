/*
 * Each update places the owner entity at a fixed offset from another entity. The offset turns with
 * that entity's rotation, so the owner stays attached at the same relative spot as the other
 * entity moves and turns.
 */
using Microsoft.Xna.Framework;

namespace _Core
{
    public class CopyEntityPositionAndRotationComponent : Component, IUpdateable
    {
        private readonly Entity entityToCopy;
        private readonly Vector2 offset;

        public override string name()
        {
            return ComponentCommonNames.copyEntityPositionAndRotation;
        }

        public CopyEntityPositionAndRotationComponent(Entity _EntityOwner, Entity _entityToCopy, Vector2 _offset)
            : base(_EntityOwner)
        {
            entityToCopy = _entityToCopy;
            offset = _offset;
        }

        public void Update(GameTime gameTime)
        {
            // Rotating about Vector2.Zero turns the offset into a direction relative to the copied
            // entity, not a point in the world; only position is written, and the owner's own
            // rotation is left unchanged.
            Vector2 newOffset = MathsHelper.Rotated(offset, Vector2.Zero, entityToCopy.Rotation);
            EntityOwner.Position = entityToCopy.Position + newOffset;
        }
    }
}
