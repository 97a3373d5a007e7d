/*
 * Counts how many times each item is present, using a dictionary from item to count. Add and
 * Remove reject negative amounts and make every per-item change; RemoveAll and Set work out a
 * difference from GetCountFor and pass it to them. Remove drops an item once its count reaches
 * zero. The UnderflowBehavior chosen at construction decides whether removing more than is held
 * throws or clamps the result to zero.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Collections
{
    /// <summary>
    /// Specifies potential behaviors when removal of items will make
    /// the total count of the item that is removed go below zero
    /// </summary>
    public enum UnderflowBehavior
    {
        /// <summary>
        /// When removing an item and the total count of the item goes
        /// below zero, an <see cref="InvalidOperationException"/> is thrown.
        /// </summary>
        ThrowException,
        /// <summary>
        /// When removing an item and the total count of the item goes
        /// below zero, the removal is ignored silently.
        /// </summary>
        Ignore
    }

    public sealed class CountingHashSet<T>
    {
        public CountingHashSet()
            : this(UnderflowBehavior.ThrowException)
        {
        }

        public CountingHashSet(UnderflowBehavior underflowBehavior)
            : this(underflowBehavior, EqualityComparer<T>.Default)
        {
        }

        /// <summary>
        /// The comparer decides which items share one count; the shorter constructors use
        /// ThrowException and the default equality comparer.
        /// </summary>
        public CountingHashSet(UnderflowBehavior underflowBehavior, IEqualityComparer<T> comparer)
        {
            Counters = new Dictionary<T, int>(comparer);
            UnderflowBehavior = underflowBehavior;
        }

        /// <summary>
        /// Counts distinct items held, not the sum of their counts.
        /// </summary>
        public int Count { get { return Counters.Count; } }

        private UnderflowBehavior UnderflowBehavior { get; }
        private Dictionary<T, int> Counters { get; }

        public IEnumerable<T> Items { get { return Counters.Keys; } }

        public int GetCountFor(T item)
        {
            if (!Counters.TryGetValue(item, out int c))
            {
                return 0;
            }

            return c;
        }

        public bool HasAny(T item)
        {
            return Counters.ContainsKey(item);
        }

        public int Add(T item)
        {
            return Add(item, 1);
        }

        public int Add(T item, int number)
        {
            AssertNonNegative(number);
            // Adding zero to an absent item still stores an entry with count 0, so HasAny then
            // reports true.
            if (!Counters.TryGetValue(item, out int c))
            {
                c = 0;
            }

            c += number;
            Counters[item] = c;
            return c;
        }

        public void RemoveAll(T item)
        {
            // Removing exactly the stored count cannot go below zero, so this never throws, and an
            // absent item stays absent.
            Remove(item, GetCountFor(item));
        }

        public int RemoveOne(T item)
        {
            return Remove(item, 1);
        }

        public int Remove(T item, int number)
        {
            AssertNonNegative(number);
            if (!Counters.TryGetValue(item, out int c))
            {
                c = 0;
            }

            c -= number;
            // Example: with count 2, Remove 3 gives -1. ThrowException throws before the
            // dictionary changes, leaving 2, while Ignore drops the entry and returns 0.
            if (c < 0 && UnderflowBehavior == UnderflowBehavior.ThrowException)
            {
                throw new InvalidOperationException("The count for an item was brought below 0");
            }

            if (c <= 0)
            {
                Counters.Remove(item);
            }
            else
            {
                Counters[item] = c;
            }

            return Math.Max(c, 0);
        }

        public void Set(T item, int count)
        {
            int current = GetCountFor(item);
            // Example: current 5 and target 2 removes 3; a negative target removes more than is
            // held and so follows the underflow behavior.
            if (current < count)
            {
                Add(item, count - current);
            }
            else
            {
                Remove(item, current - count);
            }
        }

        public void Clear()
        {
            Counters.Clear();
        }

        private static void AssertNonNegative(int number)
        {
            if (number < 0)
            {
                throw new ArgumentOutOfRangeException("number", "Must be non-negative");
            }
        }
    }
}
