/*
 * Reacts to marker and exclusion changes: toggling the visibility of excluded data or curve
 * markers, changed markers, and newly excluded or included curves. Each path updates the model's
 * GUI state or results first, then the chart, thumbnails and table. A change that touches a
 * subtraction curve takes a heavier route instead: it recomputes subtracted groups and repopulates
 * the thumbnails.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters
{
    public sealed class MarkerChangesUpdater : IMarkerChangesUpdater
    {
        private SensorgramModel _sensorgramModel;
        private ColorByViewModel _colorByViewModel;
        private DashboardChartViewModel _dashboardChartViewModel;
        private DashboardTableViewModel _dashboardTableViewModel;
        private DashboardThumbnailsViewModel _dashboardThumbnailsViewModel;
        private CurveSubtractionUpdater _curveSubtractionUpdater;

        public void Initialize(
            SensorgramModel sensorgramModel,
            ColorByViewModel colorByViewModel,
            DashboardChartViewModel dashboardChartViewModel,
            DashboardTableViewModel dashboardTableViewModel,
            DashboardThumbnailsViewModel dashboardThumbnailsViewModel,
            CurveSubtractionUpdater curveSubtractionUpdater)
        {
            _sensorgramModel = sensorgramModel;
            _colorByViewModel = colorByViewModel;
            _dashboardChartViewModel = dashboardChartViewModel;
            _dashboardTableViewModel = dashboardTableViewModel;
            _dashboardThumbnailsViewModel = dashboardThumbnailsViewModel;
            _curveSubtractionUpdater = curveSubtractionUpdater;
        }

        void IMarkerChangesUpdater.UpdateExcludedDataVisible(bool value) => UpdateExcludedDataVisible(value);

        void IMarkerChangesUpdater.UpdateCurveMarkersVisible(bool value) => UpdateCurveMarkersVisible(value);

        /// <summary>
        /// Passes true so thumbnails are rescaled when excluded data visibility changes; the curve
        /// marker toggle below passes false.
        /// </summary>
        private void UpdateExcludedDataVisible(bool value)
        {
            _sensorgramModel.GuiState.IsExcludedDataShown = value;
            _dashboardChartViewModel.UpdateAfterExcludedDataVisibleChanged();
            _dashboardTableViewModel.UpdateAfterExcludedDataVisibleChanged();
            _dashboardThumbnailsViewModel.UpdateThumbnailMarkers(true);
        }

        private void UpdateCurveMarkersVisible(bool value)
        {
            _sensorgramModel.GuiState.IsCurveMarkersShown = value;
            _dashboardChartViewModel.SensorgramChartViewModel.UpdateMarkers();
            _dashboardThumbnailsViewModel.UpdateThumbnailMarkers(false);
        }

        public void UpdateChangedMarkers(List<IKey> changedCurves)
        {
            // ToList evaluates the model update at once, before the chart and thumbnails are
            // refreshed, and keeps the result for the table.
            var curvesWithUpdatedThresholdResults = _sensorgramModel.UpdateAfterExcludeCurveOrMarkerChange(changedCurves).ToList();

            UpdateChartAndThumbnailsAtMarkerOrExcludeChange(false);

            _dashboardTableViewModel.MarkersChanged(curvesWithUpdatedThresholdResults);

            // Colors are updated after marker changes, but not on the exclusion path below.
            _colorByViewModel.Update();
        }

        public void UpdateChangedExcludedCurves(bool isApplied, List<IKey> changedCurves)
        {
            // When the exclusion was applied, all curves are deselected before any update.
            if (isApplied) _sensorgramModel.DeselectAllCurves();

            // A change to a subtraction curve recomputes subtracted groups and repopulates
            // thumbnails, then returns, skipping the threshold result and table updates below.
            if (_sensorgramModel.IsAnySubtractionCurve(changedCurves))
            {
                _curveSubtractionUpdater.UpdateSubtractedCurveGroupsAndSetCurrentCurves();
                _dashboardThumbnailsViewModel.PopulateThumbnails();

                return;
            }

            var curvesWithUpdatedThresholdResults = _sensorgramModel.UpdateAfterExcludeCurveOrMarkerChange(changedCurves).ToList();

            UpdateChartAndThumbnailsAtMarkerOrExcludeChange(isApplied);

            _dashboardTableViewModel.ExcludeChanged(curvesWithUpdatedThresholdResults);
        }

        private void UpdateChartAndThumbnailsAtMarkerOrExcludeChange(bool isExclude)
        {
            _dashboardChartViewModel.UpdateMarkers();

            // If excluded curves are not visible, and only exclude (not marker) changes occurred, no thumbnail rescaling is needed.
            var isRescaleThumbnails = isExclude && !_sensorgramModel.GuiState.IsExcludedDataShown;
            _dashboardThumbnailsViewModel.UpdateThumbnailMarkers(isRescaleThumbnails);
        }
    }
}
