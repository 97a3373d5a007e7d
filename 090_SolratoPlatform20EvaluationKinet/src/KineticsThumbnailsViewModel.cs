/*
 * Drives the thumbnail grid for kinetics and affinity results, where each SeriesModel is paired
 * with a KineticCurveGroupViewModel in the base class's CurveGroupMap. Selection state is not
 * stored here: it is read from and written to the shared SeriesModelSelection, and the whole grid
 * refreshes whenever that selection reports a change. Display options live in
 * KineticsThumbnailSettingsModel; each setter writes the setting, redraws the thumbnails and then
 * raises PropertyChanged. UpdateThumbnail builds a fresh SeriesViewModel per call and fills the
 * chart in affinity or kinetics form depending on ThumbnailType. The Rmax-expected option is kept
 * in step with the sensorgram through a synchronizer, and both event subscriptions made in the
 * constructor are removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class KineticsThumbnailsViewModel : ThumbnailGroupsBase<KineticCurveGroupViewModel, SeriesModel>
    {
        private readonly KineticsThumbnailSettingsModel _thumbnailSettings;
        private readonly SeriesModelSelection _selection;
        private readonly CurveColorMap _curveColors;
        private readonly IShowHideMarkersCallback _showExcludedDataCallback;
        private readonly IKineticsThumbnailsViewModelCallback _thumbnailTypeCallback;
        private readonly IGxPFeature _gxPFeature;
        private readonly ISeriesModelProvider _seriesModelProvider;
        private readonly IMachineLearningFitModelCreator _machineLearningFitModelCreator;
        private readonly IShowRmaxExpectedAndExtraCurvesSynchronizer _showRmaxExpectedAndExtraCurvesSynchronizer;

        public KineticsThumbnailsViewModel(KineticsThumbnailSettingsModel thumbnailSettings,  SeriesModelSelection selection, 
            CurveColorMap curveColors, IShowHideMarkersCallback showExcludedDataCallback, IThumbnailGroupParentCallback parentCallback,
            IKineticsThumbnailsViewModelCallback thumbnailTypeCallback, IGxPFeature gxPFeature, ISeriesModelProvider seriesModelProvider,
            IMachineLearningFitModelCreator machineLearningFitModelCreator, IShowRmaxExpectedAndExtraCurvesSynchronizer showRmaxExpectedAndExtraCurvesSynchronizer)
            : base(thumbnailSettings, parentCallback)
        {
            _thumbnailSettings = thumbnailSettings;
            _selection = selection;
            _curveColors = curveColors;
            _gxPFeature = gxPFeature;
            _seriesModelProvider = seriesModelProvider;
            _showExcludedDataCallback = showExcludedDataCallback;
            _thumbnailTypeCallback = thumbnailTypeCallback;
            _machineLearningFitModelCreator = machineLearningFitModelCreator;
            _showRmaxExpectedAndExtraCurvesSynchronizer = showRmaxExpectedAndExtraCurvesSynchronizer;
            // These subscriptions are undone in Dispose; if they were left attached, the selection
            // and the synchronizer would keep this instance alive and keep calling into it.
            _selection.AllSelectionsChanged += UpdateAllSeriesChanged;
            _showRmaxExpectedAndExtraCurvesSynchronizer.SensorgramChanged += OnShowRmaxExpectedAndExtraCurvesSensorgramChanged;
        }

        private void OnShowRmaxExpectedAndExtraCurvesSensorgramChanged(object sender, ShowRmaxExpectedAndExtraCurvesSynchronizerEventArgs e)
        {
            // Goes through the property setter so the thumbnails are redrawn and PropertyChanged
            // is raised. The setter returns early when the value already matches, so an echoed
            // value stops there.
            ShowRmaxExpectedAndExtraCurves = e.NewValue;
        }

        public void UpdateAcceptanceState(IEnumerable<SeriesModel> selectedModels)
        {
            // CurveGroupMap is keyed by view model, so this is a reverse lookup: keep the entries
            // whose model is in selectedModels and take their keys. ToList materialises the result
            // before ForEach, and selectedModels is enumerated once per map entry.
            CurveGroupMap.Where(entry => selectedModels.Contains(entry.Value))
                         .Select(e => e.Key).ToList()
                         .ForEach(vm =>
                                      {
                                          vm.UpdateAcceptanceState();
                                      });
            // Republishes the visible group list after the acceptance states have changed.
            SetGroups();
        }

        public override bool IsSelected(IThumbnailViewModel curveGroupViewModel)
        {
            return _selection.IsSelected(FindCurveGroupModel(curveGroupViewModel));
        }

        protected override bool SetSelection(IThumbnailViewModel viewModel, bool value)
        {
            // Returns false without touching the shared selection when the state already matches,
            // so callers can tell a real change from a no-op.
            if (IsSelected(viewModel) == value) { return false; }
            _selection.SetSelection(FindCurveGroupModel(viewModel), value);
            return true;
        }

        private void UpdateAllSeriesChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
        {
            // Runs for any change reported by the shared selection, including changes made outside
            // this view model, so every group's selection display is refreshed.
            UpdateSelectionForAllGroups();
        }

        public override void SetSelected(List<IThumbnailViewModel> toBeSelected)
        {
            base.SetSelected(toBeSelected);
            // The base selection pass runs first, then all groups are refreshed so primary and
            // secondary highlights match the new selection.
            UpdateSelectionForAllGroups();
        }

        public override bool IsPrimarySelected(IThumbnailViewModel curveGroupViewModel)
        {
            // LastSelected can still point to a model that has since been deselected, so the
            // IsSelected check is also needed. Example: select A, then B, and B is primary;
            // deselect B and nothing is primary.
            return Equals(_selection.LastSelected, FindCurveGroupModel(curveGroupViewModel))
                   && IsSelected(curveGroupViewModel);
        }

        public override bool IsSecondarySelected(IThumbnailViewModel curveGroupViewModel)
        {
            // Any selected group other than the primary one; with A and B selected and B last, A
            // is secondary.
            return !IsPrimarySelected(curveGroupViewModel)
                   && IsSelected(curveGroupViewModel);
        }

        public override GroupAcceptanceState AcceptanceState(IThumbnailViewModel curveGroupViewModel)
        {
            // Converts the stored acceptance state into the grid's GroupAcceptanceState by
            // matching enum member names.
            return EnumConverter.MapByName<GroupAcceptanceState>(FindCurveGroupModel(curveGroupViewModel).AcceptanceState);
        }

        public ThumbnailType ThumbnailType
        {
            get { return _thumbnailSettings.ThumbnailType; }
            set
            {
                // The setting is written before UpdateThumbnails because UpdateThumbnail reads
                // ThumbnailType back from the settings model to choose the chart form; the
                // callback is notified last.
                if (Equals(value, _thumbnailSettings.ThumbnailType))
                {
                    return;
                }
                _thumbnailSettings.ThumbnailType = value;
                UpdateThumbnails();
                RaisePropertyChanged(() => ThumbnailType);
                _thumbnailTypeCallback.ThumbnailTypeChanged();
            }
        }

        public bool ShowSteadyStateAffinityLine
        {
            get { return _thumbnailSettings.IsSteadyStateAffinityLineShown; }
            set
            {
                if (value == _thumbnailSettings.IsSteadyStateAffinityLineShown)
                {
                    return;
                }
                _thumbnailSettings.IsSteadyStateAffinityLineShown = value;
                // This option changes which curves and lines are plotted, so the axes may need to
                // be rescaled after the redraw.
                UpdateThumbnailsAndRescaleIfNeeded();
                RaisePropertyChanged(() => ShowSteadyStateAffinityLine);
            }
        }

        public bool ExtrapolateAffinityCurves
        {
            get { return _thumbnailSettings.ExtrapolateAffinityCurves; }
            set
            {
                if (value == _thumbnailSettings.ExtrapolateAffinityCurves)
                {
                    return;
                }
                _thumbnailSettings.ExtrapolateAffinityCurves = value;
                // Also changes the plotted curves, so it is redrawn and rescaled like the
                // steady-state line.
                UpdateThumbnailsAndRescaleIfNeeded();
                RaisePropertyChanged(() => ExtrapolateAffinityCurves);
            }
        }

        public bool ShowRmaxExpectedAndExtraCurves
        {
            get { return _thumbnailSettings.ShowRmaxExpectedAndExtraCurves; }
            set
            {
                if (value == _thumbnailSettings.ShowRmaxExpectedAndExtraCurves)
                {
                    return;
                }
                _thumbnailSettings.ShowRmaxExpectedAndExtraCurves = value;
                UpdateThumbnailsAndRescaleIfNeeded();
                RaisePropertyChanged(() => ShowRmaxExpectedAndExtraCurves);

                // Runs only after the local redraw, forwarding the new value so the sensorgram can
                // follow the thumbnails.
                _showRmaxExpectedAndExtraCurvesSynchronizer.RaiseThumbnailsChanged(value);
            }
        }

        public bool ShowQualityControlSymbol
        {
            get { return _thumbnailSettings.IsQualityControlSymbolShown; }
            set
            {
                if (value == _thumbnailSettings.IsQualityControlSymbolShown)
                {
                    return;
                }
                _thumbnailSettings.IsQualityControlSymbolShown = value;
                // The quality-control symbol does not affect the plotted data, so a redraw is
                // enough and no rescale is requested.
                UpdateThumbnails();
                RaisePropertyChanged(() => ShowQualityControlSymbol);
            }
        }

        protected override KineticCurveGroupViewModel CreateCurveGroupViewModel(SeriesModel group)
        {
            // Passes this instance as the group's parent so the group can query selection and
            // acceptance state through it.
            return new KineticCurveGroupViewModel(group, _thumbnailSettings, this);
        }

        /// <summary>
        /// Internal entry point to the protected factory, for callers that need a group view model
        /// outside the base class flow.
        /// </summary>
        internal KineticCurveGroupViewModel CreateKineticCurveGroupViewModel(SeriesModel seriesModel)
        {
            return CreateCurveGroupViewModel(seriesModel);
        }

        protected override void SetGroups()
        {
            // CurveGroupMap keeps hidden series too; only the groups whose series the provider
            // reports as visible are handed to the base SetGroups.
            SetGroups(CurveGroupMap.Keys.Where(g => _seriesModelProvider.IsSeriesModelVisible(g.Series)).ToList());
        }

        protected override void UpdateThumbnail(KineticCurveGroupViewModel curveGroupViewModel, SeriesModel curveGroupModel)
        {
            if (curveGroupViewModel == null)
            {
                throw new ArgumentNullException("curveGroupViewModel");
            }
            if (curveGroupModel == null)
            {
                throw new ArgumentNullException("curveGroupModel");
            }

            // A new SeriesViewModel is built for each update. The Affinity type uses the affinity
            // form, and every other type falls through to the kinetics form.
            WithSeries(curveGroupModel, _curveColors, svm =>
                                                          {
                                                              if (ThumbnailType == ThumbnailType.Affinity)
                                                              {
                                                                  PopulateAffinity(svm, curveGroupViewModel.ChartViewModel);
                                                              }
                                                              else
                                                              {
                                                                  PopulateKinetics(svm, curveGroupViewModel.ChartViewModel);
                                                              }
                                                          }, _gxPFeature, _machineLearningFitModelCreator);
            // Parameter details and quality control are refreshed after the chart is filled,
            // whichever branch ran.
            curveGroupViewModel.UpdateParameterDetails(ThumbnailType, curveGroupModel);
            curveGroupViewModel.UpdateQualityControl();
        }

        private void PopulateKinetics(SeriesViewModel svm, ThumbnailChartViewModel chartViewModel)
        {
            // Both Populate methods assign all five chart collections (left points, calculated
            // curves, curves, ranges and boundary lines), so switching thumbnail type leaves
            // nothing over from the other form. Kinetics empties the left points and the boundary
            // lines.
            chartViewModel.LeftPoints = new List<IChartPoint>();
            chartViewModel.CalculatedCurves = svm.KineticsFitCurves(_thumbnailSettings.IsAffinityAndLogarithmicScale).ToList();
            // The current excluded-data and curve-marker visibility decide which sample curves are
            // included.
            chartViewModel.Curves = svm.KineticsSampleCurves(_showExcludedDataCallback.IsExcludedDataShown, _showExcludedDataCallback.IsCurveMarkersShown).ToList();
            chartViewModel.CurveRanges = svm.AffinityRanges(_showExcludedDataCallback.IsExcludedDataShown);
            chartViewModel.BoundaryLines = new List<IChartBoundary>();
            // A zoom the user has set is kept; the view zooms out to the full data only when no
            // zoom is active.
            if (!chartViewModel.Zooming.IsZoomed)
            {
                chartViewModel.Zooming.ZoomOutToShowMax();
            }
        }

        private void PopulateAffinity(SeriesViewModel svm, ThumbnailChartViewModel chartViewModel)
        {
            // The affinity form puts the sample data into LeftPoints and empties Curves and
            // CurveRanges.
            chartViewModel.LeftPoints = svm.AffinitySampleCurves(_showExcludedDataCallback.IsExcludedDataShown, _showExcludedDataCallback.IsCurveMarkersShown);
            chartViewModel.CalculatedCurves = svm.CreateAffinityFitCurves(_thumbnailSettings.IsAffinityAndLogarithmicScale, _thumbnailSettings.ExtrapolateAffinityCurves, _thumbnailSettings.ShowRmaxExpectedAndExtraCurves).ToList();
            // The boundary lines depend on the steady-state line flag and on the Rmax-expected
            // option.
            chartViewModel.BoundaryLines = svm.CreateLines(ShowSteadyStateAffinityLine, ShowSteadyStateAffinityLine, _thumbnailSettings.ShowRmaxExpectedAndExtraCurves).ToList();
            chartViewModel.Curves = new List<IChartCurve>();
            chartViewModel.CurveRanges = new List<ICurveRange>();
            if (!chartViewModel.Zooming.IsZoomed)
            {
                chartViewModel.Zooming.ZoomOutToShowMax();
            }
        }

        private void UpdateThumbnailsAndRescaleIfNeeded()
        {
            UpdateThumbnails();
            // After the redraw, the callback decides whether the axes need to be rescaled.
            _thumbnailTypeCallback.RescaleIfNeeded();
        }

        private static void WithSeries(SeriesModel seriesModel, CurveColorMap curveColors, Action<SeriesViewModel> action, IGxPFeature gxPFeature, IMachineLearningFitModelCreator machineLearningFitModelCreator)
        {
            // Nothing is cached; the series view model exists only for the duration of the action.
            var vm = new SeriesViewModel(seriesModel, curveColors, gxPFeature, machineLearningFitModelCreator);
            action(vm);
        }

        public void SeriesVisibilityChanged()
        {
            // Sizes are updated before the visible set is rebuilt, so the regrouped thumbnails use
            // their new sizes.
            UpdateSizeForAll();
            SetGroups();
        }

        private void UpdateSizeForAll()
        {
            CurveGroupMap.Keys.ToList().ForEach(g => g.UpdateSize());
        }

        public SeriesModel FindCurveGroupModel(IThumbnailViewModel viewModel)
        {
            // The cast throws InvalidCastException for any thumbnail view model that is not a
            // KineticCurveGroupViewModel.
            return FindCurveGroupModelBase((KineticCurveGroupViewModel)viewModel);
        }
        protected override void Dispose(bool disposing)
        {
            // Detaches the handlers added in the constructor before the base class cleans up.
            _selection.AllSelectionsChanged -= UpdateAllSeriesChanged;
            _showRmaxExpectedAndExtraCurvesSynchronizer.SensorgramChanged -= OnShowRmaxExpectedAndExtraCurvesSensorgramChanged;
            base.Dispose(disposing);
        }
    }
}
