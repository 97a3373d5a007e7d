/*
 * Adds a reset request to the legend image view model creator contract.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public interface IPlotImageViewModelCollectionCallback : IExportLegendImageViewModelCreator
    {
        void Reset();
    }
}
