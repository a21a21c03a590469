// Stand-in for SerializableCollections: a dictionary serialized as two parallel lists, "keys" and "values".
using System;
using System.Collections.Generic;

namespace SerializableCollections
{
    [Serializable]
    public class SerializableDictionary<TKey, TValue>
    {
        public List<TKey> keys = new List<TKey>();
        public List<TValue> values = new List<TValue>();

        [NonSerialized] private Dictionary<TKey, TValue> map;
        [NonSerialized] private List<TKey> mapSource;

        public TValue this[TKey key] => Map[key];

        public bool ContainsKey(TKey key) => Map.ContainsKey(key);

        public void Add(TKey key, TValue value)
        {
            Map.Add(key, value);
            keys.Add(key);
            values.Add(value);
        }

        public void Clear()
        {
            keys.Clear();
            values.Clear();
        }

        private Dictionary<TKey, TValue> Map
        {
            get
            {
                // The lists may be replaced by the loader after construction, so the lookup is rebuilt from them when stale.
                if (map == null || mapSource != keys || map.Count != keys.Count)
                {
                    keys = keys ?? new List<TKey>();
                    values = values ?? new List<TValue>();
                    map = new Dictionary<TKey, TValue>();
                    for (var i = 0; i < keys.Count; i++)
                        map[keys[i]] = i < values.Count ? values[i] : default;
                    mapSource = keys;
                }
                return map;
            }
        }
    }
}
