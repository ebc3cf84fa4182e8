/*
 * Small event payload types: a generic wrapper exposing one read-only value, map-element arguments
 * pairing a MapLayer with an int, and EventTrigger, which bundles an Event key with a handler and
 * its arguments.
 */
#region Using Statements
using System;
#endregion
namespace _Core {
    public class EventArgs<T> : System.EventArgs {
        public EventArgs(T _val) {
            this.val = _val;
        }

        public T Val {
            get { return this.val; }
        }

        private T val;
    }

    public class MapElementEventArgs : System.EventArgs {
        public readonly MapLayer layer;
        public readonly int val;

        public MapElementEventArgs(MapLayer _layer, int _val) {
            this.layer = _layer;
            this.val = _val;
        }
    }

    public class EventTrigger {
        public EventTrigger(Event _key, System.EventHandler _eventHandler, System.EventArgs _args) {
            this.key = _key;
            this.eventHandler = _eventHandler;
            this.args = _args;
        }

        public readonly Event key;
        public readonly System.EventHandler eventHandler;
        public readonly System.EventArgs args;

    }
}
