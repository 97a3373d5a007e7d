/*
 * Table-wide notifications that the selected subtraction type or the selected blank changed.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.BlankSubtraction
{
    public interface IBlankReportPointTableSelectionChanged
    {
        void TableSelectedSubtractionTypeChanged();
        void TableSelectedBlankChanged();
    }
}
