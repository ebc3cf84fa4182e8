/*
 * State contract whose Enter, Exit and Update each receive the entity being driven.
 */
using Microsoft.Xna.Framework;

namespace _Core
{
    public interface IFsmState
    {
        void Enter(Entity entity);
        void Exit(Entity entity);
        void Update(Entity entity, GameTime gameTime);
    }
}
