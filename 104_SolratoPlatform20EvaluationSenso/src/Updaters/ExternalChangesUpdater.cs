/*
 * Applies edits made outside the sensorgram view, such as report points, variables, run
 * properties, markers and exclusions, to the model and the dashboard views. Major edits reset
 * grouping and alignments and switch subtraction off before running the shared refresh in
 * UpdateAllViews. Report point edits only realign before that refresh. Marker and exclusion
 * changes take narrower paths. The class has no interface and is driven directly through its
 * public methods once Initialize has run.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.CurveSubtraction;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters
{
    public sealed class ExternalChangesUpdater
    {
        private SensorgramModel _sensorgramModel;
        private SensorgramCurveSubtractionViewModel _curveSubtractionViewModel;
        private SensorgramGroupingViewModel _sensorgramGroupingViewModel;
        private InjectionsViewModel _injectionsViewModel;
        private ColorByViewModel _colorByViewModel;
        private DashboardChartViewModel _dashboardChartViewModel;
        private DashboardTableViewModel _dashboardTableViewModel;
        private DashboardThumbnailsViewModel _dashboardThumbnailsViewModel;
        private CurrentCurvesUpdater _currentCurvesUpdater;
        private CurveSubtractionUpdater _curveSubtractionUpdater;

        public void Initialize(
            SensorgramModel sensorgramModel,
            SensorgramCurveSubtractionViewModel curveSubtractionViewModel,
            SensorgramGroupingViewModel sensorgramGroupingViewModel,
            InjectionsViewModel injectionsViewModel,
            ColorByViewModel colorByViewModel,
            DashboardChartViewModel dashboardChartViewModel,
            DashboardTableViewModel dashboardTableViewModel,
            DashboardThumbnailsViewModel dashboardThumbnailsViewModel,
            CurrentCurvesUpdater currentCurvesUpdater,
            CurveSubtractionUpdater curveSubtractionUpdater)
        {
            _sensorgramModel = sensorgramModel;
            _curveSubtractionViewModel = curveSubtractionViewModel;
            _sensorgramGroupingViewModel = sensorgramGroupingViewModel;
            _injectionsViewModel = injectionsViewModel;
            _colorByViewModel = colorByViewModel;
            _dashboardChartViewModel = dashboardChartViewModel;
            _dashboardTableViewModel = dashboardTableViewModel;
            _dashboardThumbnailsViewModel = dashboardThumbnailsViewModel;
            _currentCurvesUpdater = currentCurvesUpdater;
            _curveSubtractionUpdater = curveSubtractionUpdater;
        }

        /// <summary>
        /// Report point edits keep groups and subtraction settings; only alignments are recomputed
        /// before the full refresh.
        /// </summary>
        public void UpdatePendingReportPointEdits()
        {
            _sensorgramModel.UpdateAlignments();

            UpdateAllViews();
        }

        /// <summary>
        /// Variable, run property and generic major edits all take the same reset-and-refresh path
        /// in UpdateMajor.
        /// </summary>
        public void UpdatePendingVariableEdits() => UpdateMajor();

        public void UpdatePendingRunPropertiesEdits() => UpdateMajor();

        public void UpdatePendingMajorChange() => UpdateMajor();

        /// <summary>
        /// Subtracted groups and current curves are refreshed first, so the thumbnails are then
        /// repopulated from the updated groups.
        /// </summary>
        public void UpdateMarkersForExternalChanges()
        {
            _curveSubtractionUpdater.UpdateSubtractedCurveGroupsAndSetCurrentCurves();

            _dashboardThumbnailsViewModel.PopulateThumbnails();
        }

        /// <summary>
        /// Only the model's results are updated here; no view is refreshed.
        /// </summary>
        public void UpdateExcludeForExternalChanges(IReadOnlyList<ICurveModel> changedExcludeAndCurveMarkerCurves)
        {
            _sensorgramModel.UpdateResultForCurveExcludeChanges(
                changedExcludeAndCurveMarkerCurves);
        }

        /// <summary>
        /// The chart's marker list is recreated before the table is told that marker definitions
        /// changed.
        /// </summary>
        public void UpdateMarkerDefinitionsForExternalChanges()
        {
            _dashboardChartViewModel.SensorgramChartViewModel.SensorgramChartSettingsViewModel.MarkerAssignmentViewModel.RecreateMarkersList();
            _dashboardTableViewModel.MarkerDefinitionsChanged();
        }

        /// <summary>
        /// Groups are reset and subtraction is set to NoSubtraction before refreshing. Grouping
        /// choices and injections are then recomputed from the model's current injections.
        /// </summary>
        private void UpdateMajor()
        {
            _sensorgramModel.GroupingModel.ResetGroups();
            _sensorgramModel.UpdateAlignments();
            _curveSubtractionViewModel.CurveSubtractionMode = CurveSubtractionMode.NoSubtraction;
            _curveSubtractionViewModel.UpdateAfterVariableEditChanged();
            _sensorgramGroupingViewModel.UpdateGroupingChoices();
            _injectionsViewModel.UpdateVariableAndResponseInjections(
                _sensorgramModel.VariableInjections, _sensorgramModel.AllInjections);

            UpdateAllViews();

            // Runs after UpdateAllViews, whose CreateTable(true) has already rebuilt the table and
            // added response injection columns.
            _dashboardTableViewModel.UpdateAfterVariableChanges();
        }

        /// <summary>
        /// Steps run in sequence: alignments, then subtracted groups and current curves, colors,
        /// and thumbnails. The thumbnails read the subtracted groups recomputed just before. The
        /// table follows, with columns added, and finally the grouping view.
        /// </summary>
        private void UpdateAllViews()
        {
            _dashboardChartViewModel.AlignmentsViewModel.UpdateAlignments();

            _curveSubtractionUpdater.UpdateSubtractedCurveGroupsAndSetCurrentCurves();

            _colorByViewModel.Update();

            _dashboardThumbnailsViewModel.PopulateThumbnails();

            _currentCurvesUpdater.CreateTable(true);

            _sensorgramGroupingViewModel.Refresh();
        }
    }
}
