/*
 * Presents a plot's curve groups as a sequence of image view models with one legend item appended,
 * for thumbnail and image export use. Groups come from the groups provider and are sorted by the
 * thumbnail list view model. Each group is wrapped with the chart size and a selected flag, and
 * the legend comes from the callback. Marker and excluded-data visibility are read from the plot
 * model, and an optional override can replace the excluded-data flag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public sealed class PlotImageViewModelCollection : IImageViewModelCollection, IShowHideMarkersCallback, IMarkersGuiState
    {
        private readonly PlotModel _model;
        private readonly ThumbnailChartSize _chartSize;
        private readonly bool? _isExcludedDataShownOverride;
        private readonly IPlotImageViewModelCollectionCallback _plotImageViewModelCollectionCallback;
        private readonly SingleChartThumbnailListViewModel _thumbnailListViewModel;
        private readonly IPlotImageViewModelCollectionThumbnailGroupsProvider _thumbnailGroupsProvider;
        // Note that some code in this class rely on _legendCount == 1.
        private const int LegendCount = 1;

        /// <summary>
        /// Matches what enumeration yields: each group plus one legend entry, so three groups give
        /// a Count of 4.
        /// </summary>
        public int Count => _thumbnailGroupsProvider.Groups.Count + LegendCount;

        public PlotImageViewModelCollection(
            PlotModel model,
            SingleChartThumbnailListViewModel thumbnailListViewModel,
            IPlotImageViewModelCollectionThumbnailGroupsProvider thumbnailGroupsProvider,
            ThumbnailChartSize chartSize,
            IPlotImageViewModelCollectionCallback plotImageViewModelCollectionCallback)
            : this(model, thumbnailListViewModel, thumbnailGroupsProvider, chartSize, null, plotImageViewModelCollectionCallback)
        {
        }

        /// <summary>
        /// Passing null for isExcludedDataShownOverride makes IsExcludedDataShown follow the plot
        /// model. A true or false value fixes it for this collection.
        /// </summary>
        public PlotImageViewModelCollection(
            PlotModel model,
            SingleChartThumbnailListViewModel thumbnailListViewModel,
            IPlotImageViewModelCollectionThumbnailGroupsProvider thumbnailGroupsProvider,
            ThumbnailChartSize chartSize,
            bool? isExcludedDataShownOverride,
            IPlotImageViewModelCollectionCallback plotImageViewModelCollectionCallback)
        {
            _model = model;
            _thumbnailListViewModel = thumbnailListViewModel;
            _thumbnailGroupsProvider = thumbnailGroupsProvider;
            _chartSize = chartSize;
            _isExcludedDataShownOverride = isExcludedDataShownOverride;
            _plotImageViewModelCollectionCallback = plotImageViewModelCollectionCallback;
        }

        public void Reset()
        {
            _plotImageViewModelCollectionCallback.Reset();
        }

        /// <summary>
        /// A non-null override wins; for example, an override of false hides excluded data even
        /// when the model shows it.
        /// </summary>
        public bool IsExcludedDataShown => _isExcludedDataShownOverride ?? _model.IsExcludedDataShown;

        // Necessary as part of IShowHideMarkersCallback, but actual behavior should be in Reset but due to change
        // from background thread this needs to be in sync mode for exports.
        public void ExcludedDataVisible(bool value)
        {
        }

        public bool IsCurveMarkersShown => _model.IsCurveMarkersShown;

        // Necessary as part of IShowHideMarkersCallback, but actual behavior should be in Reset but due to change
        // from background thread this needs to be in sync mode for exports.
        public void CurveMarkersVisible(bool value)
        {
        }

        public IEnumerator<IImageViewModel> GetEnumerator()
        {
            // Groups are re-read and re-sorted on each enumeration, so the result follows current
            // provider state. The Select below is deferred, so new ImageViewModel instances are
            // created on every pass.
            var sortedGroupViewModels = _thumbnailListViewModel.Sorted(_thumbnailGroupsProvider.Groups);
            var groupViewsModels = sortedGroupViewModels
                .Cast<CurveGroupViewModel>()
                .Select(g => new ImageViewModel(
                    g,
                    _chartSize,
                    g.IsPrimarySelected || g.IsSecondarySelected));
            // CreateLegendItems is an iterator, so CreateLegend on the callback runs only after
            // all group items have been enumerated, and again on each enumeration.
            var legendViewModels = CreateLegendItems();
            return groupViewsModels
                .Concat(legendViewModels)
                .GetEnumerator();
        }

        /// <summary>
        /// Yields exactly one legend item, which keeps enumeration consistent with LegendCount in
        /// Count.
        /// </summary>
        private IEnumerable<IImageViewModel> CreateLegendItems()
        {
            yield return _plotImageViewModelCollectionCallback.CreateLegend();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            // Nothing to dispose
        }
    }
}
