using System.IO;

namespace _Core
{
    /// <summary>
    /// Format of answer to storage requests for the game
    /// </summary>
    public interface IStorageUser
    {
        /// <summary>
        /// Reads the state that Write saved, in the same order.
        /// </summary>
        void Read(StreamReader reader);

        void Write(StreamWriter writer);
    }
}
