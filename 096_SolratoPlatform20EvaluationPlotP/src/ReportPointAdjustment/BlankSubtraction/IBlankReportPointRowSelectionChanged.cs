/*
 * Lets a row report that its chosen blank or subtraction type changed.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.BlankSubtraction
{
    public interface IBlankReportPointRowSelectionChanged
    {
        void RowSelectedBlankChanged();
        void RowSelectedSubtractionTypeChanged();
    }
}
