/*
 * Single notification raised when the colour-by choice changes.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public interface IPlotColorByViewModelCallback
    {
        void SelectedColorByChoiceChanged();
    }
}
