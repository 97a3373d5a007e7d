/*
 * Base view model for the curve analysis tables: it exposes rows, columns and a cell mapping to a
 * dynamic data grid and leaves building them to an override of CreateRowsAndColumns. A new
 * selection clears the model's group selection, marks rows sharing a selected row's group as
 * secondarily selected and reports back through the callback. Sort order is translated both ways
 * between the model's CurveAnalysisTableSorting list and a SequentialDataGridSorter. Update
 * rebuilds and then refreshes, while ModelUpdated only refreshes; boundary changes rebuild only
 * when the column set changed, and normalization or relative potency changes go to the model and
 * then to the callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.AttachedProperties;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Common.Resources.DataGridSorting;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces
{
    public class CurveAnalysisTableBaseViewModel : PropertyChangedNotifier, IDynamicTableViewModel
    {
        private readonly ICurveAnalysisTableCallback _callback;
        protected ICurveAnalysisSettingsTableModelFacade Model { get; set; }
        protected ObservableCollection<ICurveAnalysisTableRowViewModel> InternalRows { get; set; }
        public virtual ObservableCollection<IDynamicRowViewModel> Rows { get; protected set; }
        public ObservableCollection<IDynamicColumnViewModel> Columns { get; protected set; }
        public DynamicDataGridMappedValueHandler RowColumnMapping { get; protected set; }

        /// <summary>
        /// Starts as an empty collection, so the getter has something to return before the setter
        /// is first used.
        /// </summary>
        private ObservableCollection<object> _selectedTableItems = new ObservableCollection<object>();
        public ObservableCollection<object> SelectedTableItems
        {
            get
            {
                return _selectedTableItems;
            }

            set
            {
                // Order matters: model groups are cleared first, then the new selection drives the
                // secondary marking and the callback, and UpdateUi runs last so rows and cells
                // read the final state.
                Model.DeselectAllGroups();
                _selectedTableItems = value;
                SetSecondarySelection(value);
                UpdateUi();
            }
        }

        // there could be more than one table on a page (e.g. CutOffRanking)
        // these tables are linked together based on the rows they have in common
        private void SetSecondarySelection(IReadOnlyCollection<object> value)
        {
            // 1. deselect all rows of this table
            InternalRows.ToList().ForEach(r => r.IsSecondarySelected = false);

            // 2. select all rows of this table with the same group name as the rows which have been selected
            var selectedRowsByGroup =
                from row in InternalRows
                from val in value
                select new { row, val } into b
                let rowToSelect = b.val as ICurveAnalysisTableRowViewModel
                where b.row.GroupName.Equals(rowToSelect.GroupName, StringComparison.CurrentCulture)
                select b.row;

            // The query is a cross join, so a row matching several selected items is yielded more
            // than once; setting the flag again changes nothing.
            selectedRowsByGroup.ToList().ForEach(r => r.IsSecondarySelected = true);

            // 3. update the foremost CurveAnalysisTableParentViewModel
            _callback.UpdateAfterGroupSelectionChangedFromCurveAnalysisTable(this);
        }

        public ICustomSorter TableColumnSorters { get; protected set; }
        public List<IMenuItemViewModel> MenuItems => TableMenuFactory.OnlyCopyMenuItems();

        public bool IsScrollIntoViewOnSelection => false;

        public bool IsColumnHeaderTextWrapped => true;

        public bool RestoreHorizontalOffsetWhenIdle => false;

        public CurveAnalysisTableBaseViewModel(
            ICurveAnalysisSettingsTableModelFacade model,
            ICurveAnalysisTableCallback callback)
        {
            Model = model;
            _callback = callback;
        }

        protected void ApplyModelSortOrder(SequentialDataGridSorter sorter, IEnumerable<CurveAnalysisTableSorting> sortOrder)
        {
            // Any previous order is dropped, then the model's entries are requested from last to
            // first, so the final SortRequested call is for the model's first entry. Entries whose
            // column is not found are skipped, so Columns must be built before this is called.
            sorter.SortOrder.Clear();

            foreach (var item in sortOrder.Reverse())
            {
                var column = FindColumn(item.Source);
                if (column != null)
                {
                    sorter.SortRequested(column, item.Inverted ? ListSortDirection.Descending : ListSortDirection.Ascending);
                }
            }
        }

        private CurveAnalysisTableColumnBaseViewModel FindColumn(ICurveAnalysisColumn model)
        {
            // Cast throws InvalidCastException if Columns holds any other column type; matching
            // uses the model column's Equals, and null means no view column wraps it.
            return Columns.Cast<CurveAnalysisTableColumnBaseViewModel>().FirstOrDefault(c => c.Column.Equals(model));
        }

        protected static CurveAnalysisTableSorting TableSorting(SortedColumn sort)
        {
            // Inverse of ApplyModelSortOrder: a descending sort arrives wrapped in an
            // InvertedComparer, which is unwrapped and recorded as inverted. Null is returned when
            // the comparer is not a column view model.
            var comparer = sort.Comparer;
            var inverted = comparer as InvertedComparer;
            var isInverted = inverted != null;
            var visModelColumn = (isInverted ? inverted.Comparer : comparer) as CurveAnalysisTableColumnBaseViewModel;
            if (visModelColumn != null)
            {
                return new CurveAnalysisTableSorting(visModelColumn.Column, isInverted);
            }

            return null;
        }

        protected SequentialDataGridSorter CreateColumnSorting(IEnumerable<CurveAnalysisTableSorting> sortOrder)
        {
            var sorter = new SequentialDataGridSorter(o => o as CurveAnalysisTableColumnBaseViewModel);

            ApplyModelSortOrder(sorter, sortOrder);

            // The handler is attached only after the initial order is applied, so any
            // SortOrderChanged raised while applying it does not reach HandleSortOrderChanged.
            sorter.SortOrderChanged += HandleSortOrderChanged;
            return sorter;
        }

        protected virtual void HandleSortOrderChanged(object sender, EventArgs e)
        {
            // this method should be overridden by derived classes
        }

        public void Update()
        {
            CreateRowsAndColumns();
            UpdateUi();
        }

        protected virtual void CreateRowsAndColumns()
        {
            // this method should be overridden by derived classes
        }

        public void ModelUpdated()
        {
            UpdateUi();
        }

        protected void UpdateUi()
        {
            // InternalRows and RowColumnMapping must be assigned before this runs; ToList takes a
            // snapshot of the rows for the loop.
            InternalRows.ToList().ForEach(r => r.ModelUpdated());

            foreach (var cell in RowColumnMapping.Cells())
            {
                // Only the two default cell view model types are notified; any other cell type is
                // skipped.
                var viewModel = cell as DefaultDataGridCellViewModel;
                var viewModel2 = cell as DefaultDataGridCellEditViewModel;
                if (viewModel != null)
                {
                    viewModel.OnValueChanged();
                }
                else if (viewModel2 != null)
                {
                    viewModel2.OnValueChanged();
                }
            }

            RaiseAllPropertiesChanged();
        }

        protected void UpdateAfterBoundariesChanged(
            IReadOnlyCollection<ICurveAnalysisColumn> modelColumns,
            Func<ICurveAnalysisColumn, string> columnToType)
        {
            // importing one file at a time is handled by "UpdateAfterGroupSelectionChangedFromPlotTable"
            // importing more than one file triggers "UpdateAfterBoundariesChanged"
            // when no new columns are to be displayed like when adding new files, the column count is the same during update and the update is transparent for users
            // when new columns (new analyte) are to be displayed, the cells are created again

            if (DifferentColumns(modelColumns, Columns.ToList(), columnToType))
            {
                CreateRowsAndColumns();
            }

            // the cells are always updated afterwards
            UpdateUi();
        }

        private static bool DifferentColumns(
            IReadOnlyCollection<ICurveAnalysisColumn> modelColumns,
            IReadOnlyCollection<IDynamicColumnViewModel> viewColumns,
            Func<ICurveAnalysisColumn, string> columnToType)
        {
            // Columns differ when counts differ; with equal counts, they differ when some model
            // column type has no matching MajorHeadingText. Except is one-way and set-based, e.g.
            // types {A, B} against headers {A, B} gives false and against {A, C} gives true.
            if (!object.Equals(modelColumns.Count, viewColumns.Count)) // first simple check
            {
                return true;
            }

            var modelColumnTypes = modelColumns.Select(columnToType);
            var matrixHeaders = viewColumns.Select(c => c.MajorHeadingText);
            var difference = modelColumnTypes.Except(matrixHeaders);

            return difference.Any();
        }

        public NormalizationType NormalizationType
        {
            get
            {
                return Model.Adjust;
            }

            set
            {
                // The model changes before the callback runs, so its handler reads the new
                // normalization; the property change is raised last.
                Model.Normalize(value);
                _callback.UpdateAfterNormalizationChanged();
                RaisePropertyChanged(() => NormalizationType);
            }
        }

        public RelativePotencyType RelativePotencyType
        {
            get
            {
                return Model.RelativePotencyType;
            }

            set
            {
                // Same order as NormalizationType: model first, then callback, then property
                // change.
                Model.RelativePotencyType = value;
                _callback.UpdateAfterRelativePotencyChanged();
                RaisePropertyChanged(() => RelativePotencyType);
            }
        }

        public bool IsLocked => Model.IsLocked;

        public bool IsLockable => Model.IsLockable;

        public TableSelectionMode SelectionMode => TableSelectionMode.NormalMultiSelect;
    }
}
