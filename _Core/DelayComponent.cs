/*
 * Stops its owner entity from updating or drawing for a set number of milliseconds. It then turns
 * both back on and flags itself for deletion.
 */
using Microsoft.Xna.Framework;

namespace _Core
{
    public class DelayComponent : Component, IUpdateable
    {
        public override string name()
        {
            return ComponentCommonNames.delay;
        }

        public int DelayInMs { get; set; }

        public DelayComponent(Entity _EntityOwner, int _delayInMs)
            : base(_EntityOwner)
        {
            DelayInMs = _delayInMs;
            // Disabling both here keeps the owner inert from the moment the component is attached
            // until the delay runs out.
            EntityOwner.State.canUpdate(false);
            EntityOwner.State.canDraw(false);
        }

        public void Update(GameTime gameTime)
        {
            // Elapsed time is cut to whole milliseconds each update, so a 16.7 ms frame counts as
            // 16.
            DelayInMs -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;

            // A delay of zero or less at creation re-enables the owner on this component's first
            // update.
            if (DelayInMs <= 0)
            {
                EntityOwner.State.canUpdate(true);
                EntityOwner.State.canDraw(true);
                State.deleteMe(true);
            }
        }
    }
}
