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
        /// One bit for each EntityFlag value below Max; Get and Set throw for any other value.
        /// </summary>
        BitArray state = new BitArray((int)EntityFlag.Max, false);
        #endregion
    }
}
