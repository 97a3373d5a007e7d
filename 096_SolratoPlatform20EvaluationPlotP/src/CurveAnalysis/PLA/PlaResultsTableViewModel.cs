/*
 * Builds the PLA results grid from the model facade, with one row per result, one column per
 * result column, and a cell mapping that asks each column for its cell in a given row. Sorting
 * starts from the result table's saved sort order and is written back whenever the sorters change.
 * With no model the grid is empty and has no sorters.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Resources.DataGridSorting;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.PLA
{
    public class PlaResultsTableViewModel : CurveAnalysisTableBaseViewModel
    {
        public static string Title => "PLA results";

        public PlaResultsTableViewModel(ICurveAnalysisSettingsTableModelFacade model, ICurveAnalysisTableCallback callback)
            : base(model, callback)
        {
            CreateRowsAndColumns();
            // Sorters are built after the rows and columns exist, from the order saved on the
            // result table.
            TableColumnSorters = Model == null ? null : CreateColumnSorting(Model.ResultTable.SortOrder);
        }

        protected override void HandleSortOrderChanged(object sender, EventArgs e)
        {
            if (Model == null)
            {
                return;
            }

            // Each sorted column is converted to a table sorting; any that convert to null are
            // dropped before the list replaces the saved order.
            Model.ResultTable.SortOrder = ((SequentialDataGridSorter)(object)TableColumnSorters).SortOrder.Select<SortedColumn, CurveAnalysisTableSorting>(TableSorting)
                .Where(c => c != null).ToList();
        }

        /// <summary>
        /// Called from the constructor; sealing it stops a derived class from overriding a method
        /// that runs during construction.
        /// </summary>
        protected sealed override void CreateRowsAndColumns()
        {
            InternalRows = CreateTableRowCollection(Model);
            // Rows is a separate collection filled from InternalRows, so adding or removing items
            // in one does not change the other.
            Rows = new ObservableCollection<IDynamicRowViewModel>(InternalRows);
            Columns = CreateTableColumnCollection(Model);
            // The mapper casts to the PLA column and row types, so it only works with the columns
            // and rows created here.
            RowColumnMapping = new DynamicDataGridMappedValueHandler((c, r) => MapCell((PlaResultsTableColumnViewModel)c, (PlaResultsTableRowViewModel)r));
        }

        private static ObservableCollection<IDynamicColumnViewModel> CreateTableColumnCollection(ICurveAnalysisSettingsTableModelFacade model)
        {
            return model == null
                ? new ObservableCollection<IDynamicColumnViewModel>()
                : new ObservableCollection<IDynamicColumnViewModel>(
                    model.ResultColumns.Select(column => new PlaResultsTableColumnViewModel(column)));
        }

        private static ObservableCollection<ICurveAnalysisTableRowViewModel> CreateTableRowCollection(ICurveAnalysisSettingsTableModelFacade model)
        {
            return model == null
                ? new ObservableCollection<ICurveAnalysisTableRowViewModel>()
                : new ObservableCollection<ICurveAnalysisTableRowViewModel>(
                    model.AllResults.Select(r => new PlaResultsTableRowViewModel(r)));
        }

        private static IDynamicDataGridCellViewModel MapCell(PlaResultsTableColumnViewModel column, PlaResultsTableRowViewModel row)
        {
            return new DefaultDataGridCellViewModel(column.CellFor(row), false);
        }

        public void UpdateAfterBoundariesChanged()
        {
            // Passes the result table's columns and the PLA row type's header mapping to the
            // shared base routine.
            UpdateAfterBoundariesChanged(Model.ResultTable.Columns, PlaResultsTableRowViewModel.ColumnTypeToHeaderName);
        }

        /// <summary>
        /// True when any result has a fit message.
        /// </summary>
        public bool AnyFitMessages => Model.AllResults.Any(r => r.FitMessage.Any());
    }
}
