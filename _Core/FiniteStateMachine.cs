/*
 * Holds one current IFsmState per machine, forwards Update to it, and switches states by looking
 * keys up in a transition table.
 */
namespace _Core {

    public class FiniteStateMachine {
        public FiniteStateMachine(FsmStateTransitionTable _fsmStateTransitionTable) {
            this.fsmStateTransitionTable = _fsmStateTransitionTable;
        }

        public void Update(Entity entity, Microsoft.Xna.Framework.GameTime gameTime) {
            if (null != this.currentState) {
                this.currentState.Update(entity, gameTime);
            }
        }

        /// <summary>
        /// A null key exits and clears the current state. A key the table resolves to null leaves
        /// the current state running without calling Exit. Otherwise the old state exits before the
        /// new one enters, even when both are the same instance.
        /// </summary>
        public void Set(Entity entity, object newState) {
            if (null == newState) {
                if (null != this.currentState) {
                    this.currentState.Exit(entity);
                }
                this.currentState = null;
                return;
            }
            IFsmState nextState = this.fsmStateTransitionTable.Get(newState);
            if (null != nextState) {
                if (null != this.currentState) {
                    this.currentState.Exit(entity);
                }
                this.currentState = nextState;
                this.currentState.Enter(entity);
            }
        }

        private FsmStateTransitionTable fsmStateTransitionTable;
        private IFsmState currentState;
    }

}
