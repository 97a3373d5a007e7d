using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Solrato.Platform20.Common.Collections
{
    /// <summary>
    /// An ObservableCollection that can be sorted in place and can dispose its items.
    /// </summary>
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Uses the Insertion Sort algorithm to sort the collection. See: https://en.wikipedia.org/wiki/Insertion_sort
        /// </summary>
        public void Sort()
        {
            Sort(Comparer<T>.Default);
        }

        /// <summary>
        /// Uses the Insertion Sort algorithm to sort the collection. See: https://en.wikipedia.org/wiki/Insertion_sort
        /// </summary>
        /// <param name="comparer"></param>
        public void Sort(IComparer<T> comparer)
        {
            if (comparer == null)
            {
                return;
            }

            // Each assignment through the indexer raises a Replace notification, so a sort can
            // raise many change events.
            for (int i = 1; i < Count; ++i)
            {
                T toBeSorted = this[i];
                int j = i;
                // Any positive result counts as greater, so such items are shifted.
                while (j > 0 && comparer.Compare(this[j - 1], toBeSorted) > 0)
                {
                    this[j] = this[j - 1];
                    j--;
                }

                this[j] = toBeSorted;
            }
        }

        /// <summary>
        /// Disposes every item that implements IDisposable, then clears the collection; Clear
        /// raises a single Reset notification.
        /// </summary>
        public void ClearCollectionAndDisposeItems()
        {
            if (Count == 0)
                return;

            // Dispose the single items 
            for (int index = Count - 1; index > -1; index--)
            {
                (this[index] as IDisposable)?.Dispose();
            }
            Clear();
        }
    }
}
