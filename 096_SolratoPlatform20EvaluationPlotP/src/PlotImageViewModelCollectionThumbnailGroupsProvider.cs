/*
 * Adapts ThumbnailGroups to the groups provider interface by exposing its groups as curve group
 * view models.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public sealed class PlotImageViewModelCollectionThumbnailGroupsProvider : IPlotImageViewModelCollectionThumbnailGroupsProvider
    {
        private readonly ThumbnailGroups _thumbnailGroups;

        /// <summary>
        /// Each read builds a new list snapshot. Cast throws InvalidCastException if any group is
        /// not a CurveGroupViewModel.
        /// </summary>
        public IReadOnlyCollection<CurveGroupViewModel> Groups => _thumbnailGroups.Groups.Cast<CurveGroupViewModel>().ToList();

        public PlotImageViewModelCollectionThumbnailGroupsProvider(ThumbnailGroups thumbnailGroups)
        {
            _thumbnailGroups = thumbnailGroups;
        }
    }
}
