/*
 * Counts down a delay in milliseconds, then raises one event on its owner with the arguments
 * stored at construction. After that it sets its own delete flag.
 */
using System;
using Microsoft.Xna.Framework;

namespace _Core
{
    public class DelayedEventComponent : Component, IUpdateable
    {
        private int delayInMs;
        private readonly Event key;
        private readonly EventArgs args;

        public override string name()
        {
            return ComponentCommonNames.delayedEvent;
        }

        public DelayedEventComponent(Entity _EntityOwner, int _delayInMs, Event _key, EventArgs _args)
            : base(_EntityOwner)
        {
            delayInMs = _delayInMs;
            key = _key;
            args = _args;
        }

        public void Update(GameTime gameTime)
        {
            // Elapsed time is cut to whole milliseconds each update, so a 16.7 ms frame removes
            // only 16.
            delayInMs -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;

            // A delay of zero or less at creation fires the event on the first update; any
            // overshoot below zero is not carried anywhere.
            if (delayInMs <= 0)
            {
                EntityOwner.OnEvent(key, args);
                State.deleteMe(true);
            }
        }
    }
}
