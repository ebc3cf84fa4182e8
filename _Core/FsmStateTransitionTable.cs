using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace _Core
{
    // In FSM jargon, a transition is a connection between two states
    // FSM are dynamic data structures, we can change the connections between states at runtime
    // a state can be linked to a transition many times, most of the time linked once, often many transitions linked back to an idle state
    // one way to populate our states, we supply our FSM class with a data structure that maps a event string back to a state object
    // to keep data certain data persistent we'll pass around a context object, the context object will 
    // contain data we need to persist across all the states based on deletion and creation and property handling


    public class FsmStateTransitionTable
    {
        // transition table will store Event (string) and State (object instance)
        protected Dictionary<object, IFsmState> table = new Dictionary<object, IFsmState>();

        /// <summary>
        /// Dictionary.Add throws on a duplicate event, so each event maps to one state.
        /// </summary>
        public void Add(object evt, IFsmState state)
        {
            table.Add(evt, state);
        }

        /// <summary>
        /// Returns null for an unknown event so the caller can stay in its current state.
        /// </summary>
        public IFsmState Get(object evt)
        {
            IFsmState state = null;
            try
            {
                state = table[evt];
            }
            catch (KeyNotFoundException)
            {
                // DISCUSS: With failed lookups, we have the choice of returning null or... 
                return null; // With a return of 'null' we can simply ignore unknown transitions, specified with Enter(), from the input world
                // Consider the user saying "I want to shutdown and restart the server" and he entered shutdown from the idle state.
                // With 'null' you could just have stayed in the idle state, which in this case is probably okay, but if we had spent time and effort
                // to create an error state, we could return that transition instead and perhaps ask the user what he really wanted.
            }

            return state;
        }
    }
}
