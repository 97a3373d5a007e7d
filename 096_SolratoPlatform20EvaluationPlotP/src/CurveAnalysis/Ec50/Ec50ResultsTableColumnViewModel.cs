/*
 * Builds one EC50 results grid column and produces and compares its cells. The main header and the
 * minor header come from the static mappers in Ec50ResultsTableRowViewModel. CellFor gives the
 * grid a CurveAnalysisTableRowCell for this column and a row's model. Compare sorts two rows by
 * building a cell for each and delegating to the cells' CompareTo.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.Ec50
{
    public class Ec50ResultsTableColumnViewModel : CurveAnalysisTableColumnBaseViewModel
    {
        private readonly Ec50ResultsCellValueExtractor _cellValue;

        public Ec50ResultsTableColumnViewModel(ICurveAnalysisColumn column, RelativePotencyType modelRelativePotencyType)
            : base(column, Ec50ResultsTableRowViewModel.ColumnTypeToHeaderName(column), Ec50ResultsTableRowViewModel.MinorColumnTypeToHeaderName(column, modelRelativePotencyType))
        {
            // Every call builds a new cell from the captured column and the row's model, so
            // nothing is cached between grid refreshes or comparisons.
            _cellValue = row => new CurveAnalysisTableRowCell(column, row.Model);
        }

        public IMappedValueContainer CellFor(Ec50ResultsTableRowViewModel row)
        {
            return _cellValue(row);
        }

        public override int Compare(object x, object y)
        {
            // Both casts assume the sorter passes only Ec50ResultsTableRowViewModel rows; any
            // other object throws InvalidCastException.
            CurveAnalysisTableRowCell curveAnalysisTableRowCell= _cellValue((Ec50ResultsTableRowViewModel) x);
            CurveAnalysisTableRowCell curveAnalysisTableRowCell2 = _cellValue((Ec50ResultsTableRowViewModel)y);
            return curveAnalysisTableRowCell.CompareTo(curveAnalysisTableRowCell2);
        }
    }
}
