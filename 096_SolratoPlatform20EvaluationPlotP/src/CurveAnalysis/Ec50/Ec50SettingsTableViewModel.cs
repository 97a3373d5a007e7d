/*
 * Builds the EC50 settings grid. It makes one row for each unique curve model in each group,
 * paired with that group, and one column per settings-table column. Alongside the grid it keeps a
 * list of calculated-curve view models, one per group/curve pair, which ActiveCurves filters by
 * group. CreateRowsAndColumns rebuilds the rows, the columns, the cell mapping and the curve list
 * together, so they stay in step. The constructor runs it before creating sorters from the
 * settings table's saved sort order. Sort changes are written back to SettingsTable.SortOrder.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Resources.DataGridSorting;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.Ec50
{
    public class Ec50SettingsTableViewModel : CurveAnalysisTableBaseViewModel
    {
        /// <summary>
        /// Refilled on every rebuild, and left as an empty list when there is no model, so
        /// ActiveCurves never sees null after construction.
        /// </summary>
        private List<IPlotCalculatedCurveData> _groupCalculatedCurves;

        public static string Title => "EC50 settings and parameters";
        public Ec50SettingsTableViewModel(ICurveAnalysisSettingsTableModelFacade model, ICurveAnalysisTableCallback callback) : base(model, callback)
        {
            CreateRowsAndColumns();
            TableColumnSorters = CreateColumnSorting(Model?.SettingsTable?.SortOrder);
        }
        protected sealed override void CreateRowsAndColumns()
        {
            InternalRows = CreateTableRowCollection(Model);
            Rows = new ObservableCollection<IDynamicRowViewModel>(InternalRows);
            Columns = CreateTableColumnCollection(Model);
            RowColumnMapping = new DynamicDataGridMappedValueHandler((c, r) => MapCell((Ec50SettingsTableColumnViewModel)c, (Ec50SettingsTableRowViewModel)r));
            CreateCalculatedCurves();
        }
        private void CreateCalculatedCurves()
        {
            // The list is replaced first, so a null Model still ends with an empty list rather
            // than with curves from an earlier rebuild.
            _groupCalculatedCurves = new List<IPlotCalculatedCurveData>();
            if (Model == null)
            {
                return;
            }
            foreach (var group in Model.Groups)
            {
                foreach (CurveAnalysisCurveModelBase curve in group.AllUniqueCurveModels)
                {
                    // Each curve is tagged with its group's Name; ActiveCurves later matches that
                    // name against a group key.
                    _groupCalculatedCurves.Add(new CurveAnalysisCalculatedCurveViewModel(curve.Evaluator, group.Name, curve.Solution,
                        string.Empty, curve.DataCurves));
                }
            }
        }

        private static ObservableCollection<IDynamicColumnViewModel> CreateTableColumnCollection(ICurveAnalysisSettingsTableModelFacade model)
        {
            if (model == null)
            {
                return new ObservableCollection<IDynamicColumnViewModel>();
            }
            return new ObservableCollection<IDynamicColumnViewModel>(
                model.SettingsTable.Columns.Select(column => new Ec50SettingsTableColumnViewModel(column)));
        }

        private static ObservableCollection<ICurveAnalysisTableRowViewModel> CreateTableRowCollection(ICurveAnalysisSettingsTableModelFacade model)
        {
            if (model == null)
            {
                return new ObservableCollection<ICurveAnalysisTableRowViewModel>();
            }
            return new ObservableCollection<ICurveAnalysisTableRowViewModel>(
                model.Groups.SelectMany(g => g.AllUniqueCurveModels.Select(r => new Ec50SettingsTableRowViewModel(r, g))));
        }
        private static IDynamicDataGridCellViewModel MapCell(Ec50SettingsTableColumnViewModel column, Ec50SettingsTableRowViewModel row)
        {
            return new DefaultDataGridCellViewModel(column.CellFor(row), false);
        }

        protected override void HandleSortOrderChanged(object sender, System.EventArgs e)
        {
            if (Model == null)
            {
                return;
            }
            // As in the results table, sorts that TableSorting maps to null are dropped, and the
            // cast assumes a SequentialDataGridSorter.
            Model.SettingsTable.SortOrder = ((SequentialDataGridSorter)TableColumnSorters).SortOrder.Select(TableSorting).Where(c => c != null).ToList();
        }

        /// <summary>   Returns the list of active calculated curves.
        /// </summary>
        /// <param name="groups">   The curve group models. </param>
        /// <returns>    The calculated curves that belong to the given groups. </returns>
        public List<IPlotCalculatedCurveData> ActiveCurves(IEnumerable<CurveGroupModel> groups)
        {
            // Pairs every given group with every stored curve and keeps the pairs whose group key
            // equals the curve's group name. For example, groups keyed A and B against curves
            // tagged A, A and C return the two A curves. A key passed twice returns its curves
            // twice, and null groups throws.
            return groups.SelectMany(gr => _groupCalculatedCurves, (gr, g) => new {gr, g})
                .Where(b => b.gr.GroupKey == b.g.GroupName).Select(b => b.g).ToList();
        }
    }
}
