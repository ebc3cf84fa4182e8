/*
 * Wraps a FiniteStateMachine built from a transition table so an entity can drive it through the
 * component update loop. The owner entity is passed on every call to the machine.
 */
using Microsoft.Xna.Framework;

namespace _Core
{
    public class FiniteStateMachineComponent : Component, IUpdateable
    {
        public override string name()
        {
            return ComponentCommonNames.fsm;
        }

        private FiniteStateMachine finiteStateMachine;

        public FiniteStateMachineComponent(Entity _EntityOwner, FsmStateTransitionTable _fsmStateTransitionTable, FsmEvent State)
            : base(_EntityOwner)
        {
            finiteStateMachine = new FiniteStateMachine(_fsmStateTransitionTable);
            // The starting state is set at construction, so it is already in place before the
            // first Update.
            finiteStateMachine.Set(_EntityOwner, State);
        }

        public void Update(GameTime gameTime)
        {
            finiteStateMachine.Update(EntityOwner, gameTime);
        }

        /// <summary>
        /// Takes any object as the new state, whereas the constructor's starting state is typed as
        /// FsmEvent.
        /// </summary>
        public void Set(object newState)
        {
            finiteStateMachine.Set(EntityOwner, newState);
        }
    }
}
