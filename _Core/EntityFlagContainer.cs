using System.Collections;

namespace _Core
{
    /// <summary>
    /// Holds the per-entity boolean flags as one bit per EntityFlag value, indexed by the enum's
    /// integer value.
    /// </summary>
    public class EntityFlagContainer
    {
        public EntityFlagContainer()
        {
            Clear();
        }

        public bool Get(EntityFlag f)
        {
            return state[(int)f];
        }

        public void Set(EntityFlag f, bool b)
        {
            state[(int)f] = b;
        }

        public void Clear()
        {
            state.SetAll(false);
        }

        #region data members
        /// <summary>
        /// Fixed at 11 bits, so every EntityFlag value must stay below 11 or Get and Set will
        /// throw.
        /// </summary>
        BitArray state = new BitArray(11, false);
        #endregion
    }
}
