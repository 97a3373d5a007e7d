/*
 * Supplies one column of the EC50 settings table. The base class gets its header from the row
 * type's column-to-header mapping. Cells are built on demand from the column and a row's curve
 * model, both for display through CellFor and for sorting through Compare.
 */
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.Ec50
{
    public class Ec50SettingsTableColumnViewModel : CurveAnalysisTableColumnBaseViewModel
    {
        private readonly Ec50SettingsCellValueExtractor _ec50SettingsCellValue;

        public Ec50SettingsTableColumnViewModel(ICurveAnalysisColumn column)
            : base(column, Ec50SettingsTableRowViewModel.ColumnTypeToHeaderName(column))
        {
            // A new cell is made on every call, so nothing is cached between display and sorting.
            _ec50SettingsCellValue = row => new CurveAnalysisTableRowCell(column, row.CurveModel);
        }

        public IMappedValueContainer CellFor(Ec50SettingsTableRowViewModel row)
        {
            return _ec50SettingsCellValue(row);
        }

        public override int Compare(object x, object y)
        {
            // Both arguments are cast to the EC50 row type, so sorting only works on rows of that
            // type.
            var rowX = _ec50SettingsCellValue((Ec50SettingsTableRowViewModel)x);
            var rowY = _ec50SettingsCellValue((Ec50SettingsTableRowViewModel)y);

            return rowX.CompareTo(rowY);
        }
    }
}
