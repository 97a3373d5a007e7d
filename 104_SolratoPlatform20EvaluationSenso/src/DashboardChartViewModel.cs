/*
 * Hosts a sensorgram chart as one dashboard element. The constructor builds the chart's supporting
 * view models from one SensorgramChartModel: curve adorners for injections and report points,
 * chart settings, alignments, caption and export. It hands them, together with the caller's
 * callbacks, to a single SensorgramChartViewModel. The public update methods only forward to that
 * chart view model, so the owner drives redraws of colours, markers and excluded-data visibility
 * through this wrapper. The display name comes from DashboardDisplayNames, so the GUI state's
 * identifier must be one that class maps.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using Solrato.Platform20.Common.Export.File;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels
{
    public class DashboardChartViewModel : DashboardElementContentViewModelBase
    {
        /// <summary>
        /// Supplied by the caller and passed on unchanged to the chart view model, so this element
        /// and the chart refer to one colour-by state.
        /// </summary>
        public ColorByViewModel ColorByViewModel { get; }
        /// <summary>
        /// The private setter lets Dispose clear it. The three properties below and every update
        /// method read through it, so none of them may be used after disposal.
        /// </summary>
        public SensorgramChartViewModel SensorgramChartViewModel { get; private set; }
        public AlignmentsViewModel AlignmentsViewModel => SensorgramChartViewModel.AlignmentsViewModel;
        public ReferenceLineViewModel ReferenceLineViewModel => SensorgramChartViewModel.SensorgramChartSettingsViewModel.ReferenceLineViewModel;
        public SensorgramChartSettingsViewModel SensorgramChartSettingsViewModel => SensorgramChartViewModel.SensorgramChartSettingsViewModel;

        
        public DashboardChartViewModel(DashboardElementGuiStateModel guiState, IDialogService dialogService, SensorgramChartModel sensorgramChartModel, ColorByViewModel colorByViewModel, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, CurveMarkerAssignmentModel curveMarkerAssignmentModel, IShowHideMarkersCallback showHideMarkersCallback, ISensorgramSettingsChangedCallback settingsChangedCallback, ISensorgramChartRangesCallback sensorgramChartRangesCallback, IAxisSettingCallback axisSettingCallback, IGxPFeature gxPFeature, string evalItemName, IHelpManager help)
            : base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
        {
            ColorByViewModel = colorByViewModel;
            // Both adorners read from the same settings model and report show/hide changes through
            // the same markers callback as the chart itself.
            var sensorgramCurveAdorners = new List<ISensorgramCurveAdorner>
            {
                new SensorgramInjects(sensorgramChartModel.SensorgramChartSettingsModel, showHideMarkersCallback),
                new SensorgramReportPoints(sensorgramChartModel.SensorgramChartSettingsModel.ShowReportPointChoicesModel, showHideMarkersCallback)
            };
            var chartSettingsViewModel = new ChartSettingsViewModel(sensorgramChartModel.SensorgramChartSettingsModel.ChartSettingsModel, sensorgramChartModel.SensorgramCurves, axisSettingCallback, gxPFeature);
            var alignmentsViewModel = new AlignmentsViewModel(sensorgramChartModel.AlignmentsModel, dialogService, gxPFeature);
            var chartCaptionViewModel = new ChartCaptionViewModel(sensorgramChartModel.SensorgramChartSettingsModel.ChartCaptionModel, true, gxPFeature);

            // The export is built from the same chart model and markers callback as the chart,
            // plus the injection provider that only the export receives here.
            var chartExport = new SensorgramChartExport(
                sensorgramChartModel,
                showHideMarkersCallback,
                variableAndResponseInjectionProvider);

            // The unnamed null arguments and updater: null pass no object for those parameters,
            // and boundaryLinesCheckBoxVisible: false hides that check box for the dashboard
            // chart.
            SensorgramChartViewModel = new SensorgramChartViewModel(
                sensorgramChartModel,
                curveMarkerAssignmentModel,
                showHideMarkersCallback,
                settingsChangedCallback,
                sensorgramCurveAdorners,
                ColorByViewModel,
                sensorgramChartRangesCallback,
                gxPFeature,
                chartSettingsViewModel,
                chartCaptionViewModel,
                null,
                null,
                chartExport,
                alignmentsViewModel,
                updater: null,
                boundaryLinesCheckBoxVisible: false,
                null);
        }

        public void UpdateChartColors()
        {
            SensorgramChartViewModel.SetColorForCurves();
        }

        public void Update()
        {
            SensorgramChartViewModel.Update();
        }

        public void UpdateMarkers()
        {
            SensorgramChartViewModel.UpdateMarkers();
        }

        public void UpdateAfterExcludedDataVisibleChanged()
        {
            SensorgramChartViewModel.UpdateAfterExcludedDataVisibleChanged();
        }

        /// <summary>
        /// The _disposed flag makes repeat calls release the chart only once. The chart is released
        /// only when disposing is true. base.Dispose runs on every call, so the base class handles
        /// its own repeat calls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (SensorgramChartViewModel != null)
                    {
                        SensorgramChartViewModel.Dispose();
                        // Cleared so that a later Dispose skips the chart. After this, the
                        // forwarding properties and update methods have no chart to reach.
                        SensorgramChartViewModel = null;
                    }
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        private bool _disposed;
    }
}
