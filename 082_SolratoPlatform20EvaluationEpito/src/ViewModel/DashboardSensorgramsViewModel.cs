/*
 * Presents the sensorgram chart on the dashboard and keeps it in step with the heat map and table
 * selection, marker assignment, exclusion, alignments and boundary lines. The constructor builds
 * the report point adorner and registers a selection handler with the update module. It then
 * assembles the settings, caption, export and adorners into a SensorgramChartViewModel and
 * subscribes to model events that turn marker and exclude changes into update triggers. The
 * remaining public methods forward each change to the marker assignment, color-by, boundary and
 * chart view models in a fixed order. The report point adorner is held so it can be reapplied when
 * boundaries change or the element becomes visible.
 */
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Sensorgram;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel
{
    public class DashboardSensorgramsViewModel : DashboardElementContentViewModelBase
    {
        /// <summary>
        /// One instance serves as an adorner in the chart's list, as the target of
        /// ApplyCurveAdorner and as the source for ReportPoint, so all three see the same report
        /// points.
        /// </summary>
        private readonly EpitopeBinningReportPoints _epitopeBinningReportPoints;
        private readonly IUpdateModule _updater;
        private readonly ISelectionModel _heatMapAndTableSelection;

        public SensorgramChartViewModel SensorgramChartViewModel { get; }

        public SensorgramChartSettingsViewModel SensorgramChartSettingsViewModel => SensorgramChartViewModel.SensorgramChartSettingsViewModel;

        public IEpitopeBinningSensorgramModel Model { get; }

        internal EpitopeBinningBoundaryViewModel EpitopeBinningBoundaryViewModel { get; }

        public MarkerAssignmentViewModel MarkerAssignmentViewModel => SensorgramChartSettingsViewModel.MarkerAssignmentViewModel;

        public ColorByViewModel ColorByViewModel { get; }

        public bool IsLocked => SensorgramChartSettingsViewModel.IsLocked;

        public bool IsLockable => SensorgramChartSettingsViewModel.IsLockable;

        /// <summary>
        /// Computed on each read from the shared heat map and table selection. Views learn of
        /// changes through the notification raised in SensorgramsToDisplayChanged.
        /// </summary>
        public bool IsAnySensorgramDisplayed => _heatMapAndTableSelection.IsAnythingSelected;

        public DashboardSensorgramsViewModel(
            IEpitopeBinningSensorgramModel model, 
            ColorByViewModel colorByViewModel,
            IShowHideMarkersCallback showHideMarkersCallback, 
            DashboardElementGuiStateModel guiState,
            ISensorgramSettingsChangedCallback sensorgramSettingsChangedCallback,
            IAxisSettingCallback axisSettingCallback,
            EpitopeBinningAlignmentsViewModel alignmentsViewModel,
            IUpdateModule updater,
            string evalItemName,
            IHelpManager help,
            EpitopeBinningBoundaryViewModel epitopeBinningBoundaryViewModel,
            ISelectionModel heatMapAndTableSelection) : base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
        {
            Model = model;
            _updater = updater;
            ColorByViewModel = colorByViewModel;
            EpitopeBinningBoundaryViewModel = epitopeBinningBoundaryViewModel;
            _heatMapAndTableSelection = heatMapAndTableSelection;
            _epitopeBinningReportPoints = new EpitopeBinningReportPoints(
                Model.EpitopeBinningBoundaryModel, Model.SensorgramChartModel.SensorgramChartSettingsModel.ShowReportPointChoicesModel, showHideMarkersCallback);

            // Registered for the HeatMapAndTableSelectionChanged trigger only, so
            // IsAnySensorgramDisplayed is re-announced whenever that trigger fires.
            updater.RegisterUpdateDependency(new[] { UpdateTriggers.HeatMapAndTableSelectionChanged }, SensorgramsToDisplayChanged, Enumerable.Empty<Trigger>());

            // The chart receives two adorners, injections and report points. Only the report point
            // adorner is kept in a field for later reapplication.
            var adorners = new List<ISensorgramCurveAdorner>
            {
                new SensorgramInjects(Model.SensorgramChartModel.SensorgramChartSettingsModel, showHideMarkersCallback),
                _epitopeBinningReportPoints
            };

            var chartSettingsViewModel = new ChartSettingsViewModel(
                Model.SensorgramChartModel.SensorgramChartSettingsModel.ChartSettingsModel, 
                Model.SensorgramChartModel.SensorgramCurves, 
                axisSettingCallback, 
                Model.GxPFeature);

            var captionViewModel = new ChartCaptionViewModel(
                Model.SensorgramChartModel.SensorgramChartSettingsModel.ChartCaptionModel,
                true, 
                Model.GxPFeature);

            var dataExport = new EpitopeBinningSensorgramChartExport(Model.SensorgramChartModel, showHideMarkersCallback, Model.AssignableInjections);

            // Built last because it consumes the adorners, chart settings, caption and export
            // created above. SensorgramChartSettingsViewModel, MarkerAssignmentViewModel, IsLocked
            // and IsLockable all read through this property.
            SensorgramChartViewModel = new SensorgramChartViewModel(
                Model.SensorgramChartModel,
                Model.CurveMarkerAssignmentModel,
                showHideMarkersCallback,
                sensorgramSettingsChangedCallback,
                adorners,
                colorByViewModel,
                sensorgramChartRangesCallback: null,
                gxPFeature: Model.GxPFeature,
                chartSettingsViewModel: chartSettingsViewModel,
                chartCaptionViewModel: captionViewModel,
                boundaryLineConnection: EpitopeBinningBoundaryViewModel,
                epitopeBinningSensorgramCallback: null,
                sensorgramChartExport: dataExport,
                alignmentsViewModel: alignmentsViewModel,
                updater: _updater,
                boundaryLinesCheckBoxVisible: true);

            // The handlers attached here reach the marker assignment through
            // SensorgramChartSettingsViewModel, which depends on the chart built just above.
            ConnectMarkerAssignment();
        }

        /// <summary>
        /// Handlers are added with += and never removed in this class, so each further call adds
        /// another set of reactions.
        /// </summary>
        public void ConnectMarkerAssignment()
        {
            // Curve selection refreshes the marker assignment view directly, while marker and
            // exclude changes below are routed through the update module.
            Model.Curves.SelectionChanged +=
                (s, a) => SensorgramChartSettingsViewModel.MarkerAssignmentViewModel.UpdateSelectionChanged();
            // use trigger here, because new selected curves need marker update after selction trigger
            Model.CurveMarkerAssignmentModel.MarkersUpdated += (s, e) => { _updater.Trigger(UpdateTriggers.EpitopeBinningCurveMarkersChanged); };

            // use trigger here, because for curves needs a marker update after trigger.
            Model.CurveMarkerAssignmentModel.ExcludeUpdated +=
                (s, e) => { _updater.Trigger(e.Applied ? UpdateTriggers.EpitopeBinningCurveExcluded : UpdateTriggers.EpitopeBinningCurveExcludedNotApplied); };
        }

        public void UpdateModelCurvesAndAlignment(IEnumerable<ICurveModel> curves)
        {
            // Only passes the curves to the model. Alignments are refreshed by the separate
            // UpdateAlignments call.
            Model.SetCurves(curves);
        }

        public void UpdateSelectionChanged()
        {
            // Marker assignment refreshes first, then the chart redraws.
            MarkerAssignmentViewModel.UpdateSelectionChanged();
            SensorgramChartViewModel.Update();
        }

        public void UpdateAlignments()
        {
            SensorgramChartViewModel.AlignmentsViewModel.UpdateAlignments();
        }

        public void AlignmentsChanged()
        {
            // Boundary lines are recomputed first, so that BoundaryLineChanged and the chart
            // update below work with lines that match the new alignments.
            EpitopeBinningBoundaryViewModel.UpdateLines();
            BoundaryLineChanged();
            SensorgramChartViewModel.Update();
        }

        public void UpdateAfterFilterOrGroupingChanged()
        {
            // Color-by is refreshed and then alignments. HandleGroupsChanged does only the
            // alignment step.
            ColorByViewModel.Update();
            UpdateAlignments();
        }

        public void HandleGroupsChanged()
        {
            UpdateAlignments();
        }

        public void UpdateChartColors()
        {
            SensorgramChartViewModel.SetColorForCurves();
        }

        public void UpdateExcludeStates(bool applied)
        {
            // Only an applied exclusion clears the chart's curve selection. Marker states and
            // chart markers are refreshed in both cases.
            if (applied) Model.DeselectAllSensorgramChartCurves();

            MarkerAssignmentViewModel.UpdateExcludeStates();
            SensorgramChartViewModel.UpdateMarkers();
        }

        public void ShowExcludeUpdated()
        {
            SensorgramChartViewModel.UpdateAfterExcludedDataVisibleChanged();
        }

        public void UpdateMarkerStates()
        {
            SensorgramChartViewModel.UpdateMarkers();
            MarkerAssignmentViewModel.UpdateMarkerStates();
            ColorByViewModel.Update();
        }

        public void ShowMarkersUpdated()
        {
            MarkerAssignmentViewModel.CurveMarkersUpdated();
            SensorgramChartViewModel.UpdateMarkers();
        }

        public void RecreateMarkersList()
        {
            MarkerAssignmentViewModel.RecreateMarkersList();
        }

        public bool BoundaryLinesVisible()
        {
            // Returns false rather than throwing while the chart view model is still null.
            return SensorgramChartViewModel?.BoundaryLinesVisible() ?? false;
        }

        public bool BoundaryLinesEnabled()
        {
            return SensorgramChartViewModel?.BoundaryLinesEnabled() ?? false;
        }


        public void BoundaryLineChanged()
        {
            // The chart is told about the boundary change first. The report point adorner is then
            // applied again, since report points are built from the boundary model.
            SensorgramChartViewModel.BoundaryLineChangedFromViewModel();
            SensorgramChartViewModel.ApplyCurveAdorner(_epitopeBinningReportPoints);
        }

        private void SensorgramsToDisplayChanged()
        {
            RaisePropertyChanged(() => IsAnySensorgramDisplayed);
        }

        protected override void IsVisibleChanged()
        {
            // A hidden element does no work. On becoming visible, the chart is refreshed and
            // report points are reapplied.
            if (!IsVisible) return;

            SensorgramChartViewModel.Update();
            SensorgramChartViewModel.ApplyCurveAdorner(_epitopeBinningReportPoints);
        }

        public EpitopeBinningReportPoint EpitopeBinningReportPoint(ICurveModel curveKey)
        {
            return _epitopeBinningReportPoints.ReportPoint(curveKey);
        }

        public IEnumerable<IBoundaryViewModel> ActiveBoundariesForExport(CurveGroupModel group)
        {
            // The single group is wrapped in a one-element array because ActiveBoundaries takes a
            // sequence of groups.
            return EpitopeBinningBoundaryViewModel.ActiveBoundaries(new[] { group });
        }
    }
}
