using System.Collections.Generic;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// A dictionary holding a list of values for each key.
    /// </summary>
    public class MultiDictionary<K, V>
    {
        /// <summary>
        /// Lists are created only by Add, together with their first value.
        /// </summary>
        private readonly Dictionary<K, List<V>> _values;

        public MultiDictionary()
        {
            _values = new Dictionary<K, List<V>>();
        }

        /// <summary>
        /// A dictionary whose keys are compared by the comparer (the web spider's urls, by UrlComparer).
        /// </summary>
        public MultiDictionary(IEqualityComparer<K> comparer)
        {
            _values = new Dictionary<K, List<V>>(comparer);
        }

        /// <summary>
        /// Adds a value to the key's list.
        /// </summary>
        public void Add(K key, V value)
        {
            List<V> list;
            if (!_values.TryGetValue(key, out list))
            {
                list = new List<V>();
                _values.Add(key, list);
            }
            list.Add(value);
        }

        /// <summary>
        /// Removes every key and value.
        /// </summary>
        public void Clear()
        {
            _values.Clear();
        }

        public bool ContainsKey(K key)
        {
            return _values.ContainsKey(key);
        }

        public bool TryGetValue(K key, out List<V> values)
        {
            return _values.TryGetValue(key, out values);
        }

        /// <summary>
        /// The key's values (none when the key was never added).
        /// </summary>
        public List<V> this[K key]
        {
            get
            {
                List<V> list;
                // A missing key gives a new empty list that isn't stored, so adding to it changes
                // nothing; a present key gives the stored list itself.
                return _values.TryGetValue(key, out list) ? list : new List<V>();
            }
        }

        /// <summary>
        /// Every key and value pair, one per value.
        /// </summary>
        public IEnumerable<KeyValuePair<K, V>> GetEnumerator()
        {
            foreach (KeyValuePair<K, List<V>> entry in _values)
            {
                foreach (V value in entry.Value)
                {
                    yield return new KeyValuePair<K, V>(entry.Key, value);
                }
            }
        }

        /// <summary>
        /// The keys, each once.
        /// </summary>
        public IEnumerable<K> Keys
        {
            get { return _values.Keys; }
        }

        /// <summary>
        /// Every key with its list of values.
        /// </summary>
        public IEnumerable<KeyValuePair<K, List<V>>> GetShallowEnumerator()
        {
            // The inner dictionary itself, so callers can change the stored lists through it.
            return _values;
        }
    }
}
