using System.Collections.Generic;
using System.Linq;

namespace Structure
{
    /// <summary>
    /// DBA.CacheStrategy.LeastUsed: when the cache is full, the entry asked for the least often
    /// makes room; a limit of 0 or below keeps nothing.
    /// </summary>
    internal class LeastUsedCache<TKey, TValue>
    {
        private readonly Dictionary<TKey, (TValue Value, int Uses)> _entries = new Dictionary<TKey, (TValue, int)>();

        public bool TryGet(TKey key, out TValue value)
        {
            if (_entries.TryGetValue(key, out var entry))
            {
                _entries[key] = (entry.Value, entry.Uses + 1);
                value = entry.Value;
                return true;
            }

            value = default;
            return false;
        }

        public void Add(TKey key, TValue value, int limit)
        {
            if (limit <= 0)
            {
                return;
            }

            if (_entries.Count >= limit)
            {
                _entries.Remove(_entries.OrderBy(e => e.Value.Uses).First().Key);
            }

            _entries[key] = (value, 0);
        }
    }
}
