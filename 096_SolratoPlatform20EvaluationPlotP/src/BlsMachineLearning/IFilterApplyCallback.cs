/*
 * Declares a single request to reapply the current filter.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning
{
    public interface IFilterApplyCallback
    {
        void UpdateFilter();
    }
}
