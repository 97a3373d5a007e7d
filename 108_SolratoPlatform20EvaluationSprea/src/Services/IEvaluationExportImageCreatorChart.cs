/*
 * Supplies a thumbnail chart view model plus actions for an image creator to run before and after
 * using it.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    public interface IEvaluationExportImageCreatorChart
    {
        ThumbnailChartViewModel EvaluationChartViewModel { get; }
        void PerformBeforeAction();
        void PerformAfterAction();
    }
}
