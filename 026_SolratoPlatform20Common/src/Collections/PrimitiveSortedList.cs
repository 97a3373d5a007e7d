using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Collections
{
    /// <summary>
    /// A list for primitive values that is incrementally sorted
    /// </summary>
    /// <remarks>
    /// Unlike <see cref="SortedList{TKey,TValue}"/> and <see cref="SortedSet{T}"/>,
    /// this list allows duplicates and gives position-based access to values.
    /// <para />
    /// It uses an IComparer, an underlying array that can be resized
    /// and is a generic enumerable (so it is compatible with LINQ).
    /// </remarks>
    public sealed class PrimitiveSortedList<T> : IEnumerable<T>
    {
        /// <summary>
        /// Starting capacity; the array doubles when full: 30, 60, 120 and so on.
        /// </summary>
        private const int InitialSize = 30;
        /// <summary>
        /// Only the first Count slots are valid and kept in ascending order by Comparer. Slots
        /// beyond Count may still hold stale values.
        /// </summary>
        private T[] _values;

        public PrimitiveSortedList()
            : this(Comparer<T>.Default)
        {
        }

        public PrimitiveSortedList(IComparer<T> comparer)
        {
            Comparer = comparer ?? throw new ArgumentNullException(nameof(comparer));
            _values = new T[InitialSize];
        }

        private IComparer<T> Comparer { get; }

        public int Count { get; private set; }

        /// <summary>
        /// Minimum value
        /// </summary>
        public T Min
        {
            get
            {
                if (Count <= 0)
                {
                    throw new InvalidOperationException();
                }

                return _values[0];
            }
        }

        public T Max
        {
            get
            {
                if (Count <= 0)
                {
                    throw new InvalidOperationException();
                }

                return _values[Count - 1];
            }
        }

        /// <summary>
        /// Only resets Count. The array keeps its size and its old references, which are
        /// overwritten on later Adds.
        /// </summary>
        public void Clear()
        {
            Count = 0;
        }

        /// <summary>
        /// Equal values keep no stable order among themselves, because BinarySearch may return any
        /// of the matching indexes.
        /// </summary>
        public void Add(T value)
        {
            var index = FindIndex(value);
            InsertIntoArray(value, index);
            Count++;
        }

        /// <summary>
        /// Removes only one occurrence when duplicates exist.
        /// </summary>
        public bool Remove(T value)
        {
            var index = FindIndex(value);
            // the value was either greater than everything or between two values
            // and not equal to any of the values in question.
            // either way, there was no remove.
            if (index >= Count || Comparer.Compare(_values[index], value) != 0)
            {
                return false;
            }

            RemoveFromArray(index);
            Count--;

            return true;
        }

        private void InsertIntoArray(T value, int index)
        {
            // Grows when Length <= Count + 1, so the array is always larger than the new count and
            // the shift below stays in bounds.
            IncreaseArraySizeIfNeeded(Count + 1);

            // move the items later in the array one step
            Array.Copy(_values, index, _values, index + 1, Count - index);

            // and put our new value at its correct place
            _values[index] = value;
        }

        /// <summary>
        /// Leaves a stale copy of the last element at index Count-1. The caller then decrements
        /// Count, which excludes it.
        /// </summary>
        private void RemoveFromArray(int index)
        {
            // move everything later in the array one step down
            Array.Copy(_values, index + 1, _values, index, Count - index - 1);
        }

        /// <summary>
        /// Finds an index i in _values such that all items
        /// before the index are less than value and all items
        /// after the index are greater than or equal to value.
        /// </summary>
        /// <remarks>
        /// That is, the return value is the position in sorted order
        /// that the value should be inserted into
        /// </remarks>
        private int FindIndex(T value)
        {
            // A negative result is the bitwise complement of the insertion point. For example, -3
            // means insert at 2.
            var binarySearchResult = Array.BinarySearch(_values, 0, Count, value, Comparer);
            if (binarySearchResult >= 0)
            {
                return binarySearchResult;
            }

            return ~binarySearchResult;
        }

        private T[] IncreaseArraySizeIfNeeded(int desiredTotal)
        {
            if (_values.Length <= desiredTotal)
            {
                // One doubling is enough here, because the array is only ever asked to grow by one
                // element.
                Array.Resize(ref _values, _values.Length * 2);
            }

            return _values;
        }

        /// <summary>
        /// Take(Count) hides the unused tail of the array. Changing the list while enumerating
        /// gives undefined results, because no version check is done.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return _values.Take(Count).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
