/*
 * Keeps a list of triggers, each pairing an Event key with a handler and default arguments.
 * Raising an event calls every handler whose key matches, in the order the handlers were added,
 * with this component as the sender.
 */
using System;
using System.Collections.Generic;

namespace _Core
{
    public class EventHandlerComponent : Component
    {
        public override string name()
        {
            return ComponentCommonNames.eventHandler;
        }

        //  No event is caused on Init

        public EventHandlerComponent(Entity _EntityOwner)
            : base(_EntityOwner)
        {
        }
        /// <summary>
        /// Duplicates are kept, so adding the same key and handler twice makes it run twice for
        /// each event.
        /// </summary>
        private List<EventTrigger> eventTriggers = new List<EventTrigger>();

        /// <summary>
        ///  Add event handler
        /// </summary>
        /// <param name="key"></param>
        /// <param name="e"></param>
        /// <param name="args"></param>
        public void Add(Event key, EventHandler e, EventArgs args)
        {
            // Rejecting null here lets both OnEvent overloads call each handler without checking
            // it.
            if (e == null) throw new ArgumentException("Event Handler cannot be null.", "e");

            eventTriggers.Add(new EventTrigger(key, e, args));
        }

        public void OnEvent(Event key)
        {
            // If a handler adds a trigger to this component while it runs, the list changes during
            // the foreach and the enumeration throws.
            foreach (EventTrigger p in eventTriggers)
            {
                if (p.key == key)
                {
                    // This overload passes the arguments that were stored with the trigger when
                    // Add was called.
                    p.eventHandler(this, p.args);
                }
            }
        }

        public void OnEvent(Event key, EventArgs args)
        {
            foreach (EventTrigger p in eventTriggers)
            {
                if (p.key == key)
                {
                    // This overload ignores the stored arguments and passes the caller's args to
                    // every matching handler.
                    p.eventHandler(this, args);
                }
            }
        }
    }
}
