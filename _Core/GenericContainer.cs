using System.Collections;
using System.Collections.Generic;

namespace _Core
{
    /// <summary>
    /// Values stored by key. Get gives the type's default (null for classes) when the key is
    /// absent, and Set adds or replaces.
    /// </summary>
    public class GenericContainer<K, V> : IEnumerable<KeyValuePair<K, V>>
    {
        protected Dictionary<K, V> dictionary = new Dictionary<K, V>();

        public V Get(K key)
        {
            V value;
            dictionary.TryGetValue(key, out value);
            return value;
        }

        public void Set(K key, V value)
        {
            dictionary[key] = value;
        }

        public void Remove(K key)
        {
            dictionary.Remove(key);
        }

        public bool ContainsKey(K key)
        {
            return dictionary.ContainsKey(key);
        }

        public void Clear()
        {
            dictionary.Clear();
        }

        public IEnumerator<KeyValuePair<K, V>> GetEnumerator()
        {
            return dictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
