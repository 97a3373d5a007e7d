/*
 * Keeps the grid's current sort column, stored as its header text, and the sort direction, and
 * orders rows by a precomputed Index instead of by column values. The constructor turns a column
 * type into header text. SortRequested stores a new column and direction and raises both events,
 * while RefreshHeaderArrow raises only SortOrderChanged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Solrato.Platform20.Common.Resources.AttachedProperties;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels;

namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.Views
{
    internal sealed class PredictionModelsCustomSorter : ICustomSorter, IComparer
    {
        public object SortColumn { get; private set; }

        /// <summary>
        /// Derived from the header text, and null when that text is not in the mapping.
        /// </summary>
        public PredictionModelsColumnType? SortColumnType => PredictionModelsColumnTypeHelper.ToColumnType(SortColumn);

        public ListSortDirection? SortDirection { get; private set; }

        public bool AutoCommitEdit => false;

        public event EventHandler<EventArgs> SortOrderChanged;

        public event EventHandler<EventArgs> SortOrderChangedInternal;

        public PredictionModelsCustomSorter(PredictionModelsColumnType? sortColumnType, ListSortDirection? sortDirection)
        {
            SortColumn = PredictionModelsColumnTypeHelper.ToDisplayName(sortColumnType);
            SortDirection = sortDirection;
        }

        public int Compare(object x, object y)
        {
            // Both items must implement the index interface; otherwise the casts throw
            // InvalidCastException.
            return Compare((IPredictionModelsCustomSorterIndex) x, (IPredictionModelsCustomSorterIndex) y);
        }

        private static int Compare(IPredictionModelsCustomSorterIndex x, IPredictionModelsCustomSorterIndex y)
        {
            // Compares only the indexes in ascending order and ignores SortDirection.
            return x.Index.CompareTo(y.Index);
        }

        public void SortRequested(object column, ListSortDirection? sortDirection)
        {
            SortColumn = column;
            SortDirection = sortDirection;

            SortOrderChanged?.Invoke(this, EventArgs.Empty);
            // The internal event fires after the public one for each requested sort.
            SortOrderChangedInternal?.Invoke(this, EventArgs.Empty);
        }

        public void RefreshHeaderArrow()
        {
            SortOrderChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
