// this is used as a dynamically allocated 'pointer' to a type, used for storing basic types such as int in a generic container
namespace _Core
{
    /// <summary>
    /// Wraps a value in a class so a value type can be stored and changed through a shared
    /// reference.
    /// </summary>
    public class TypePointer<TYPE>
    {
        public TypePointer(TYPE _t)
        {
            t = _t;
        }

        public TYPE t { get; set; }
    }
}
