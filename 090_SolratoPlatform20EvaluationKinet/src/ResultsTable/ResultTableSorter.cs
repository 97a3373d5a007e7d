/*
 * Connects the grid's custom sorting to ResultTableModel, which stores the sort state and does the
 * row comparisons. Each sort request adds a column and direction to the model and then raises
 * SortOrderChanged so the view can re-sort. When the model has no last sort column yet, the
 * constructor seeds two default sort requests. SortColumn and SortDirection report the model's
 * state back to the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Solrato.Platform20.Common.Resources.AttachedProperties;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable
{
    public class ResultTableSorter : ICustomSorter, IComparer, IComparer<SeriesModel>
    {
        private readonly ResultTableModel _model;
        private readonly ResultTableColumnSelectionViewModel _columnSelection;

        public event EventHandler<EventArgs> SortOrderChanged;

        public object SortColumn
        {
            // Null when the model's last sort column is not among the currently selected columns.
            get { return _columnSelection.SelectedColumns().FirstOrDefault(c => c.Column.Equals(_model.LastSortColumn)); }
        }
        public bool AutoCommitEdit => false;
        public ListSortDirection? SortDirection
        {
            // Never null: true in the model maps to Descending and false to Ascending.
            get { return _model.LastSortDirection ? ListSortDirection.Descending : ListSortDirection.Ascending; }
        }

        public ResultTableSorter(ResultTableModel model, ResultTableColumnSelectionViewModel columnSelection)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
            _columnSelection = columnSelection;

            // The column selection is required only in this branch, where the default sort orders
            // must be seeded; the unique column is requested before the default column.
            if (model.LastSortColumn == null)
            {
                if (columnSelection == null) throw new ArgumentNullException("columnSelection");
                SortRequested(ResultTableColumnSelectionViewModel.DefaultSortColumnUnique);
                SortRequested(ResultTableColumnSelectionViewModel.DefaultSortColumn);
            }
        }

        public void SortRequested(ResultTableColumnViewModel inColumn)
        {
            SortRequested(inColumn, ListSortDirection.Ascending);
        }

        public void SortRequested(object column, ListSortDirection? sortDirection)
        {
            // Throws InvalidCastException if the grid passes anything other than a
            // ResultTableColumnViewModel.
            var inColumn = (ResultTableColumnViewModel)column;
            // Any direction other than Ascending, including null, is stored as descending.
            _model.AddSortOrder(inColumn.Column, sortDirection != ListSortDirection.Ascending);
            SortingUpdated();
        }

        public int Compare(object x, object y)
        {
            return Compare((SeriesModel)x, (SeriesModel)y);
        }

        public int Compare(SeriesModel x, SeriesModel y)
        {
            return _model.CompareSeries(x, y);
        }

        public void SortingUpdated()
        {
            SortOrderChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
