/*
 * Stores several values per key, keeping each key's values in insertion order, and reads them back
 * by ascending key under the supplied comparer. Values maps each key to its list, while SortedKeys
 * holds one copy of the key per stored value. Add and Remove change both by one, so they stay in
 * step.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Collections
{
    public sealed class SortedMultiDictionary<TKey, TValue>
    {
        public SortedMultiDictionary()
            : this(Comparer<TKey>.Default)
        {
        }

        public SortedMultiDictionary(IComparer<TKey> comparer)
        {
            Comparer = comparer ?? throw new System.ArgumentNullException(nameof(comparer));
            SortedKeys = new PrimitiveSortedList<TKey>(Comparer);
            Values = new Dictionary<TKey, List<TValue>>();
        }

        private IComparer<TKey> Comparer { get; }

        private PrimitiveSortedList<TKey> SortedKeys { get; }

        private Dictionary<TKey, List<TValue>> Values { get; }

        public void Add(TKey key, TValue value)
        {
            if (!Values.TryGetValue(key, out List<TValue> list))
            {
                list = new List<TValue>();
                Values.Add(key, list);
            }

            SortedKeys.Add(key);
            list.Add(value);
        }

        public bool Remove(TKey key, TValue value)
        {
            if (!Values.TryGetValue(key, out List<TValue> list))
            {
                return false;
            }

            var removed = list.Remove(value);
            if (removed)
            {
                SortedKeys.Remove(key);
            }

            // An emptied list is dropped, so the indexer and GetFirst then throw
            // KeyNotFoundException for that key.
            if (list.Count == 0)
            {
                Values.Remove(key);
            }

            return removed;
        }

        public void Clear()
        {
            SortedKeys.Clear();
            Values.Clear();
        }

        /// <summary>
        /// Distinct collapses the repeated key copies, so each key's whole list is yielded once, in
        /// key order.
        /// </summary>
        public IEnumerable<TValue> ValuesInOrder => SortedKeys.Distinct().SelectMany(key => Values[key]);

        public TKey MinKey => SortedKeys.Min;

        public TKey MaxKey => SortedKeys.Max;

        /// <summary>
        /// This is the first-added value under the smallest key, and MaxValue is the last-added
        /// value under the largest key; both throw InvalidOperationException when the dictionary is
        /// empty.
        /// </summary>
        public TValue MinValue => GetFirst(MinKey);

        public TValue MaxValue => GetLast(MaxKey);

        public IEnumerable<TValue> this[TKey key] => Values[key];

        public TValue GetFirst(TKey key)
        {
            var l = Values[key];
            return l[0];
        }

        public TValue GetLast(TKey key)
        {
            var l = Values[key];
            return l[l.Count - 1];
        }
    }
}
