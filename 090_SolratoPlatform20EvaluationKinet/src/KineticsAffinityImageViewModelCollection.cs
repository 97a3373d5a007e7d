/*
 * Turns the kinetics/affinity model's curve groups into a sequence of export images, followed by
 * one legend image. It builds a thumbnails view model and a single-chart thumbnail list over the
 * same model settings. Reset has to run before enumeration. Reset repopulates the groups from the
 * model, applies the model's axis ranges and log settings, rescales, sorts the groups and numbers
 * them in the optional shared key map. Enumeration then wraps each sorted group in a
 * KineticImageViewModel and appends the legend. The excluded-data and curve-marker state is read
 * from an override or the model, and the calls that would change it do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning;


namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class KineticsAffinityImageViewModelCollection : IImageViewModelCollection, IShowHideMarkersCallback, IMarkersGuiState
    {
        /// <summary>
        /// Source of the thumbnail settings, curve colours, series and display flags; it must not
        /// be null.
        /// </summary>
        private readonly KineticsAffinityModel _model;
        private readonly ThumbnailChartSize _chartSize;
        private readonly KineticsThumbnailsViewModel _kineticsThumbnailsViewModel;
        private readonly EvaluationManagement.Thumbnails.ViewModels.SingleChartThumbnailListViewModel _thumbnailListViewModel;
        /// <summary>
        /// When null, IsExcludedDataShown falls back to the model's own flag.
        /// </summary>
        private readonly bool? _isExcludedDataShownOverride;
        /// <summary>
        /// Optional; when null, groups keep the order in which the thumbnails view model produced
        /// them.
        /// </summary>
        private readonly IComparer<SeriesModel> _comparer;

        /// <summary>
        /// Set only by Reset, so GetEnumerator depends on Reset having been called first.
        /// </summary>
        private List<KineticCurveGroupViewModel> _groups;
        /// <summary>
        /// Optional map owned by the caller; Reset clears and refills it, so the caller sees the
        /// group numbers used in the images.
        /// </summary>
        private readonly IDictionary<string, int> _groupKeyToNumberMap;
        private readonly IExportLegendImageViewModelCreator _legendCreator;

        /// <summary>
        /// Counts groups on the thumbnails view model rather than _groups, so it does not need
        /// Reset to have run.
        /// </summary>
        public int Count => _kineticsThumbnailsViewModel.Groups.Count + 1; // + legend

        /// <summary>
        /// Passes null for the excluded-data override, the group number map and the GxP feature.
        /// </summary>
        public KineticsAffinityImageViewModelCollection(KineticsAffinityModel model, ThumbnailChartSize chartSize, SeriesModelSelection seriesModelSelection,
            IComparer<SeriesModel> comparer, IExportLegendImageViewModelCreator legendCreator,
            ISeriesModelProvider seriesModelProvider, IShowRmaxExpectedAndExtraCurvesSynchronizer showRmaxExpectedAndExtraCurvesSynchronizer)
            : this(model, chartSize, seriesModelSelection, comparer, null, null, legendCreator, null, seriesModelProvider, showRmaxExpectedAndExtraCurvesSynchronizer)
        {
        }

        public KineticsAffinityImageViewModelCollection(KineticsAffinityModel model, ThumbnailChartSize chartSize, SeriesModelSelection seriesModelSelection,
            IComparer<SeriesModel> comparer, bool? isExcludedDataShownOverride, IDictionary<string, int> groupKeyToNumberMap, IExportLegendImageViewModelCreator legendCreator,
            Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces.IGxPFeature gxPFeature, ISeriesModelProvider seriesModelProvider,
            IShowRmaxExpectedAndExtraCurvesSynchronizer showRmaxExpectedAndExtraCurvesSynchronizer)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
            _chartSize = chartSize;
            _isExcludedDataShownOverride = isExcludedDataShownOverride;
            _comparer = comparer;
            _groupKeyToNumberMap = groupKeyToNumberMap;
            _legendCreator = legendCreator;

            // Passes this object in as a collaborator, which is why the class implements the
            // marker interfaces.
            _kineticsThumbnailsViewModel = new KineticsThumbnailsViewModel(_model.ThumbnailSettings, seriesModelSelection, _model.CreateCurveColors(), this, new ImageThumbnailGroupParentCallback(), null, gxPFeature, seriesModelProvider, _model.MachineLearningFitModelCreator, showRmaxExpectedAndExtraCurvesSynchronizer);
            _thumbnailListViewModel = new EvaluationManagement.Thumbnails.ViewModels.SingleChartThumbnailListViewModel(_kineticsThumbnailsViewModel, _model.ThumbnailSettings, null, null, _model.GxPFeature);
        }

        public void Reset()
        {
            // Existing groups are told their size changed before the thumbnails are repopulated
            // from every visible and hidden series.
            _thumbnailListViewModel.Groups.ForEach(g => ((CurveGroupViewModel)g).SizeChanged());

            _kineticsThumbnailsViewModel.PopulateThumbnails(_model.VisibleAndHiddenSeriesModels, null, false);

            // Manual ranges and log settings are applied before the rescale so that the rescale
            // uses the model's current axis settings.
            UpdateManualRange();
            AssignLogSettings();
            _thumbnailListViewModel.RescaleThumbnails();

            // Sorting happens after repopulation, so the order and numbering match the new set of
            // groups.
            _groups = SortedGroups();
            InitializeGroupKeyToIndexMap();
        }

        private List<KineticCurveGroupViewModel> SortedGroups()
        {
            var unorderedGroups = _kineticsThumbnailsViewModel.Groups.Cast<KineticCurveGroupViewModel>().ToList();
            // OrderBy is stable, so groups whose series compare equal keep their original relative
            // order.
            return _comparer != null ? unorderedGroups.OrderBy(g => g.Series, _comparer).ToList() : unorderedGroups;
        }

        private void InitializeGroupKeyToIndexMap()
        {
            if (_groupKeyToNumberMap == null)
            {
                return;
            }

            // Numbers start at 1 and follow the sorted order. For example, sorted groups with keys
            // A, B and C map to A=1, B=2 and C=3.
            _groupKeyToNumberMap.Clear();
            int index = 1;
            foreach (var groupKey in _groups.Select(g => g.Group.GroupKey))
            {
                _groupKeyToNumberMap.Add(groupKey, index);
                index++;
            }
        }

        private void UpdateManualRange()
        {
            _thumbnailListViewModel.ThumbnailXAxisSettingsViewModel.ManualRange
                .SetMinMax(_model.ThumbnailSettings.XSettings.ManualMin, _model.ThumbnailSettings.XSettings.ManualMax);
            _thumbnailListViewModel.ThumbnailYAxisSettingsViewModel.ManualRange
                .SetMinMax(_model.ThumbnailSettings.YSettings.ManualMin, _model.ThumbnailSettings.YSettings.ManualMax);
        }

        private void AssignLogSettings()
        {
            _thumbnailListViewModel.ThumbnailXAxisSettingsViewModel.AssignLogSettings(_model.ThumbnailSettings.CurrentXLogAxisSettings);
        }

        public bool IsExcludedDataShown => _isExcludedDataShownOverride ?? _model.IsExcludedDataShown;

        public void ExcludedDataVisible(bool value) { }

        public bool IsCurveMarkersShown => _model.IsCurveMarkersShown;

        public void CurveMarkersVisible(bool value) { }

        /// <summary>
        /// Builds new image view models on every enumeration. A group counts as selected if it is
        /// primary or secondary selected. Its number is null when no map was supplied. The single
        /// legend always comes last.
        /// </summary>
        public IEnumerator<IImageViewModel> GetEnumerator() =>
            _groups.Select(g => new KineticImageViewModel(g, _chartSize, g.IsPrimarySelected || g.IsSecondarySelected,
                _groupKeyToNumberMap?[g.Group.GroupKey])).Concat<IImageViewModel>(CreateLegendItems()).GetEnumerator();

        private IEnumerable<IImageViewModel> CreateLegendItems()
        {
            yield return _legendCreator.CreateLegend();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        private const int LegendCount = 1;

        private bool _disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeated calls do nothing after the first. The two owned view models are disposed only
        /// on the explicit disposing path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _kineticsThumbnailsViewModel.Dispose();
                _thumbnailListViewModel.Dispose();
            }

            _disposed = true;
        }
    }
}
