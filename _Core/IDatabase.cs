/*
 * Implementers supply a string key and a Validate check that returns nothing.
 */
namespace _Core
{
    public interface IDatabase
    {
        string Key();
        void Validate();
    }
}
