/*
 * Builds the EC50 results grid from a curve analysis facade. It creates one column view model per
 * result-table column and one row per result in AllResults whose curves are both valid. The grid
 * resolves each column/row pair to a read-only cell through the column's CellFor. Sort changes
 * made in the grid are written back to the result table's SortOrder. A null model gives empty rows
 * and columns, and sort changes are then ignored.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Resources.DataGridSorting;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.Ec50
{
    public class Ec50ResultsTableViewModel : CurveAnalysisTableBaseViewModel
    {
        public static string Title => "EC50 results";

        public Ec50ResultsTableViewModel(ICurveAnalysisSettingsTableModelFacade model, ICurveAnalysisTableCallback callback) : base(model, callback)
        {
            // Rows, columns and the cell mapping are built first; sorting is then created from the
            // persisted sort order, or from null when the model or its result table is missing.
            CreateRowsAndColumns();
            TableColumnSorters = CreateColumnSorting(Model?.ResultTable?.SortOrder);
        }
        protected sealed override void CreateRowsAndColumns()
        {
            InternalRows = CreateTableRowCollection(Model);
            // Rows is a separate collection filled from InternalRows, so later changes to one
            // collection do not show in the other.
            Rows = new ObservableCollection<IDynamicRowViewModel>(InternalRows);
            Columns = CreateTableColumnCollection(Model);
            // The casts assume the grid only ever passes columns and rows that this table created.
            RowColumnMapping = new DynamicDataGridMappedValueHandler((c, r) => MapCell((Ec50ResultsTableColumnViewModel)c, (Ec50ResultsTableRowViewModel)r));
        }

        private static ObservableCollection<IDynamicColumnViewModel> CreateTableColumnCollection(ICurveAnalysisSettingsTableModelFacade model)
        {
            if (model == null)
            {
                return new ObservableCollection<IDynamicColumnViewModel>();
            }
            return new ObservableCollection<IDynamicColumnViewModel>(
                model.ResultTable.Columns.Select(column => new Ec50ResultsTableColumnViewModel(column, model.RelativePotencyType)));
        }

        private static ObservableCollection<ICurveAnalysisTableRowViewModel> CreateTableRowCollection(ICurveAnalysisSettingsTableModelFacade model)
        {
            if (model == null)
            {
                return new ObservableCollection<ICurveAnalysisTableRowViewModel>();
            }
            // Results where IsBothCurvesValid is false are dropped, so the grid can have fewer
            // rows than AllResults has entries.
            return new ObservableCollection<ICurveAnalysisTableRowViewModel>(model.AllResults.Where(r => r.IsBothCurvesValid).Select(r => new Ec50ResultsTableRowViewModel(r)));
        }
        private static IDynamicDataGridCellViewModel MapCell(Ec50ResultsTableColumnViewModel column, Ec50ResultsTableRowViewModel row)
        {
            return new DefaultDataGridCellViewModel(column.CellFor(row), false);
        }


        protected override void HandleSortOrderChanged(object sender, System.EventArgs e)
        {
            if (Model == null)
            {
                return;
            }
            // Column sorts that TableSorting maps to null are skipped before the list is stored;
            // the cast assumes the sorters were created as a SequentialDataGridSorter.
            Model.ResultTable.SortOrder = ((SequentialDataGridSorter)TableColumnSorters).SortOrder.Select(TableSorting).Where(c => c != null).ToList();
        }
    }
}
