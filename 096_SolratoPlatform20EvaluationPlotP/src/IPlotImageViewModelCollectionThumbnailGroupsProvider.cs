/*
 * Exposes a read-only collection of curve group view models for the thumbnails of the plot image
 * collection.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public interface IPlotImageViewModelCollectionThumbnailGroupsProvider
    {
        IReadOnlyCollection<CurveGroupViewModel> Groups { get; }
    }
}
