/*
 * Reports that the selected column of the left axis or the bottom axis changed.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public interface ISelectedColumnCallback
    {
        void LeftAxisSelectedColumnChanged();

        void BottomAxisSelectedColumnChanged();
    }
}
