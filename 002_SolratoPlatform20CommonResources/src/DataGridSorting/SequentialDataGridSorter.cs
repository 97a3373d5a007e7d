/*
 * Keeps a list of column comparers, most recent first, and compares two rows with the first
 * comparer that tells them apart, so earlier sorts act as tie-breakers. SortRequested gets a
 * comparer for a column from the supplied factory, inverts it for descending order and moves that
 * column to the front of SortOrder. SortOnSelection sets a temporary selection comparer that
 * Compare checks before the list, until the next column sort clears it. Each change raises
 * SortOrderChanged so listeners can re-sort.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.Resources.AttachedProperties;
using System;



namespace Solrato.Platform20.Common.Resources.DataGridSorting
{
    /// <summary>
    /// Sorts a data grid first on the newly sorted column and then other columns in the order they were have been sorted.
    /// 
    /// Is usually designed to be the SortValueConverter of a CustomSortAdapter.
    /// </summary>
    public class SequentialDataGridSorter : ICustomSorter, IComparer
    {
        private readonly Func<object, IComparer> _columnComparerCreator;
        /// <summary>
        /// Null unless the latest request was SortOnSelection.
        /// </summary>
        private IComparer _tempSorting;

        public event EventHandler<EventArgs> SortOrderChanged;

        public int Compare(object x, object y)
        {
            if (_tempSorting != null)
            {
                var tempSortResult = _tempSorting.Compare(x, y);
                if (tempSortResult != 0)
                {
                    return tempSortResult;
                }
            }
            // FirstOrDefault gives 0 when SortOrder is empty or every column ties, so those rows
            // count as equal; with SortOrder [Name, Age] and equal names, the Age result decides.
            return SortOrder.Select(sortedColumn => sortedColumn.Comparer.Compare(x, y))
                            .FirstOrDefault(compareValue => compareValue != 0);
        }

        public object SortColumn { get; private set; }

        public List<SortedColumn> SortOrder { get; } = new List<SortedColumn>();

        public ListSortDirection? SortDirection { get; private set; }

        public bool AutoCommitEdit { get; }

        public SequentialDataGridSorter(Func<object, IComparer> columnComparerCreator, bool autoCommitEdit=false)
        {
            _columnComparerCreator = columnComparerCreator;
            AutoCommitEdit = autoCommitEdit;
        }

        public void SortRequested(object column, ListSortDirection? sortDirection)
        {
            var comparer = _columnComparerCreator.Invoke(column);
            if (sortDirection == ListSortDirection.Descending)
            {
                comparer = new InvertedComparer(comparer);
            }
            UpdateSorting(column, sortDirection, comparer);
        }

        public void SortOnSelection(List<object> selectedItems)
        {
            // Repeated calls toggle the direction: only when the previous sort was already a
            // descending selection sort does it switch to ascending, otherwise it is descending,
            // and the inverted SelectionComparer then puts selected items first.
            var direction = (SortColumn == null) && (SortDirection == ListSortDirection.Descending)
                                ? ListSortDirection.Ascending : ListSortDirection.Descending;
            var comparer = new SelectionComparer(selectedItems) as IComparer;
            if (direction == ListSortDirection.Descending)
            {
                comparer = new InvertedComparer(comparer);
            }
            SortDirection = direction;
            // Clearing SortColumn lets the next call detect a selection sort for the toggle, while
            // SortOrder stays as the tie-breaker.
            SortColumn = null;
            _tempSorting = comparer;
            SortingUpdated();
        }

        protected virtual void UpdateSorting(object column, ListSortDirection? sortDirection, IComparer comparer)
        {
            SortDirection = sortDirection;
            SortColumn = column;
            _tempSorting = null;
            // Dropping any earlier entry for this column keeps each column listed once, now at the
            // front as the primary key.
            SortOrder.RemoveAll(s => Equals(s.Column, column));
            SortOrder.Insert(0, new SortedColumn(column, comparer));
            SortingUpdated();
        }

        public void SortingUpdated()
        {
            SortOrderChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Specifies a comparer for a data grid column. Used when sorting the data grid. 
    /// </summary>
    public class SortedColumn
    {
        public object Column { get; }

        public IComparer Comparer { get; }

        public SortedColumn(object column, IComparer comparer)
        {
            Column = column;
            Comparer = comparer;
        }
    }
}
