/*
 * Hosts a sensorgram chart on the dashboard and relays dashboard notifications to it. The
 * constructor assembles chart settings, alignments, extra sensorgram data, a caption, an export
 * and a machine-learning report point adorner. It hands them all to one SensorgramChartViewModel
 * and passes itself as that chart's settings-change callback. The marker assignment panel is not
 * created here but taken from the chart's settings view model. The three Show toggles store their
 * state in the shared BlsMachineLearningViewModel, then redraw the chart and refresh its context
 * menu. The update methods mostly rebuild the model's sensorgram curves and then call the chart's
 * Update.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Export.File;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning.ChartCurves;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Common.DialogService;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public class DashboardSensorgramChartViewModel : DashboardElementContentViewModelBase, ISensorgramSettingsChangedCallback
    {
        private readonly ColorByViewModel _colorByViewModel;
        private readonly IGxPFeature _gxPFeature;
        private bool _disposed;
        private readonly BlsMachineLearningViewModel _machineLearningViewModel;
        /// <summary>
        /// Fixed label texts for the three curve toggles below.
        /// </summary>
        public string ShowReferenceSensorgramText => "Show sensorgram from reference flow cell";
        public string ShowIdealProfileText => "Show ideal fragment sensorgram profile";
        public string ShowAdjustedSensorgramText => "Show adjusted sensorgrams";

        private PlotModel Model { get; }
        public SensorgramChartViewModel SensorgramChartViewModel { get; }
        /// <summary>
        /// Both are read through the chart view model on each access, so they return the instances
        /// the chart holds at that moment.
        /// </summary>
        public AlignmentsViewModel SensorgramAlignmentsViewModel => SensorgramChartViewModel.AlignmentsViewModel;
        public ChartCaptionViewModel SensorgramChartCaptionViewModel => SensorgramChartViewModel.SensorgramChartSettingsViewModel.ChartCaptionViewModel;
        public MarkerAssignmentViewModel SensorgramMarkerAssignmentViewModel { get; }

        public bool IsChartSettingsExpanded { get; set; }

        public int SelectedSensorgramSettingTab { get; set; }

        /// <summary>
        /// True when the chart currently holds at least one curve; UpdateSelectionChanged raises it
        /// after redrawing.
        /// </summary>
        public bool IsAnySensorgramSelected => SensorgramChartViewModel.Curves.Count > 0;

        public bool IsAdjustedActive => Model.LeftAxis.SelectedResponseType == ResponseType.AdjustedResponse;

        /// <summary>
        /// Stores the flag in the shared machine learning view model, redraws so reference curves
        /// appear or vanish, then notifies and refreshes the context menu items. Unlike
        /// ShowAdjustedCurves, it redraws even when the value is unchanged and does not rebuild the
        /// model's curves.
        /// </summary>
        public bool ShowReferenceCurves
        {
            get => _machineLearningViewModel.ShowReferenceCurves;
            set
            {
                _machineLearningViewModel.ShowReferenceCurves = value;
                SensorgramChartViewModel.Update();
                RaisePropertyChanged(() => ShowReferenceCurves);
                SensorgramChartViewModel.UpdateContextMenuItems();
            }
        }

        /// <summary>
        /// Same steps as ShowReferenceCurves, but the redraw comes last, after the menu items are
        /// refreshed.
        /// </summary>
        public bool ShowGhostCurves
        {
            get => _machineLearningViewModel.ShowGhostCurves;
            set
            {
                _machineLearningViewModel.ShowGhostCurves = value;
                RaisePropertyChanged(() => ShowGhostCurves);
                SensorgramChartViewModel.UpdateContextMenuItems();
                SensorgramChartViewModel.Update();
            }
        }

        public bool IsReferenceAndTypicalFragmentProfileCurvesAvailable => Model.PlotFeatureAvailability.IsReferenceAndTypicalFragmentProfileCurvesAvailable;

        /// <summary>
        /// The equality check turns a repeated write into a no-op, which matters because
        /// UpdateAfterAxisSettingsChanged writes this property on every axis change. A real change
        /// rebuilds the model's sensorgram curves before the chart redraws, so the redraw sees the
        /// new curve set.
        /// </summary>
        public bool ShowAdjustedCurves
        {
            get => _machineLearningViewModel.ShowAdjustedCurves;
            set
            {
                if (value == _machineLearningViewModel.ShowAdjustedCurves)
                {
                    return;
                }
                _machineLearningViewModel.ShowAdjustedCurves = value;
                Model.UpdateSensorgramChartCurves();
                RaisePropertyChanged(() => ShowAdjustedCurves);
                SensorgramChartViewModel.UpdateContextMenuItems();
                SensorgramChartViewModel.Update();
            }
        }

        public bool IsLocked => _gxPFeature.IsLocked;
        public bool IsLockable => _gxPFeature.IsLockable;

        /// <summary>
        /// Unlike the plot chart, the chart settings here get a NullAxisSettingCallback instead of
        /// an owner's axis callback. The extra sensorgram data is given Enumerable.Empty as its
        /// menu item source. The report point adorner is the only adorner passed to the chart.
        /// </summary>
        public DashboardSensorgramChartViewModel(DashboardElementGuiStateModel guiState, PlotModel model, ColorByViewModel colorByViewModel,
            AxisSettingsViewModel axisSettingsViewModel, IDialogService dialogService, IShowHideMarkersCallback showHideMarkersCallback, string evalItemName,
            IGxPFeature gxPFeature, IHelpManager help, BlsMachineLearningViewModel machineLearningViewModel)
            : base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
        {
            Model = model;
            _colorByViewModel = colorByViewModel;
            _machineLearningViewModel = machineLearningViewModel;
            _gxPFeature = gxPFeature;

            var chartSettingsViewModel = new ChartSettingsViewModel(Model.SensorgramChartModel.SensorgramChartSettingsModel.ChartSettingsModel, Model.SensorgramCurves,
                                            new NullAxisSettingCallback(), Model.GxPFeature);

            var alignmentsViewModel = new AlignmentsViewModel(Model.SensorgramChartModel.AlignmentsModel, dialogService, Model.GxPFeature);

            var additionalSensorgramData =
                new AdditionalSensorgramDataViewModel(colorByViewModel, showHideMarkersCallback, Model.ReferenceCurveProvider,
                                                      machineLearningViewModel, model.CurveAdjustmentModelHandler, Enumerable.Empty<IMenuItemViewModel>);

            var sensorgramChartCaptionViewModel = new ChartCaptionViewModel(Model.SensorgramChartModel.SensorgramChartSettingsModel.ChartCaptionModel, false, Model.GxPFeature);
            var sensorgramChartExport = new SensorgramChartExport(Model.SensorgramChartModel, showHideMarkersCallback, Model.VariableAndResponseInjectionProvider);

            var blsSensorgramChartPointsLablesViewModel =
                new BlsMachineLearningSensorgramReportPoints(axisSettingsViewModel, machineLearningViewModel, Model.ReferenceCurveProvider, Model.CurveAdjustmentModelHandler);

            SensorgramChartViewModel =
                new SensorgramChartViewModel(Model.SensorgramChartModel, Model.SensorgramChartMarkerAssignmentModel, showHideMarkersCallback, this,
                                             new List<ISensorgramCurveAdorner> { blsSensorgramChartPointsLablesViewModel },
                                             colorByViewModel, null, Model.GxPFeature, chartSettingsViewModel, sensorgramChartCaptionViewModel,
                                             null, null, sensorgramChartExport, alignmentsViewModel, null, false, additionalSensorgramData);

            // Taken from the chart's own settings, so this class and the chart share one panel.
            SensorgramMarkerAssignmentViewModel = SensorgramChartViewModel.SensorgramChartSettingsViewModel.MarkerAssignmentViewModel;
        }

        public void UpdateExcludeStates()
        {
            SensorgramMarkerAssignmentViewModel.UpdateExcludeStates();
        }

        public void ExcludeUpdated()
        {
            SensorgramChartViewModel.UpdateMarkers();
        }

        /// <summary>
        /// Chart markers are redrawn before the panel states are updated, whereas
        /// UpdateExcludeStates touches only the panel.
        /// </summary>
        public void UpdateMarkerStates()
        {
            SensorgramChartViewModel.UpdateMarkers();
            SensorgramMarkerAssignmentViewModel.UpdateMarkerStates();
        }

        public void UpdateMarkers()
        {
            SensorgramChartViewModel.UpdateMarkers();
        }

        public void RecreateMarkersList()
        {
            SensorgramMarkerAssignmentViewModel.RecreateMarkersList();
        }

        public void UpdateAfterAdjustmentChanged()
        {
            Model.UpdateSensorgramChartCurves();
            SensorgramChartViewModel.Update();
        }

        /// <summary>
        /// Order matters: the alignments model is recomputed before its view model reads it, and
        /// the chart then redraws with those alignments. Only after that is IsAnySensorgramSelected
        /// raised, so it reads the new curve count.
        /// </summary>
        public void UpdateSelectionChanged()
        {
            SensorgramMarkerAssignmentViewModel.UpdateSelectionChanged();
            Model.SensorgramChartModel.AlignmentsModel.UpdateAlignments();
            SensorgramAlignmentsViewModel.UpdateAlignments();
            SensorgramChartViewModel.Update();
            RaisePropertyChanged(() => IsAnySensorgramSelected);
        }

        public void ExcludeDataUpdated()
        {
            SensorgramMarkerAssignmentViewModel.ExcludeDataUpdated();
            SensorgramChartViewModel.UpdateMarkers();
        }

        public void CurveMarkersUpdated()
        {
            SensorgramMarkerAssignmentViewModel.CurveMarkersUpdated();
            SensorgramChartViewModel.UpdateMarkers();
        }

        /// <summary>
        /// Rebuilds and redraws, then syncs the adjusted toggle with the left axis. For example,
        /// switching the axis to AdjustedResponse while the toggle is off turns it on, which
        /// rebuilds and redraws once more. When the toggle already matches, the setter returns at
        /// once. IsAdjustedActive is raised after that sync.
        /// </summary>
        public void UpdateAfterAxisSettingsChanged()
        {
            Model.UpdateSensorgramChartCurves();
            SensorgramChartViewModel.Update();
            ShowAdjustedCurves = IsAdjustedActive;
            RaisePropertyChanged(() => IsAdjustedActive);
            SensorgramChartViewModel.UpdateContextMenuItems();
        }

        /// <summary>
        /// Does nothing before the chart exists. For each selected table curve pair, both curve
        /// keys get that pair's color. A key already seen keeps its first color, so two pairs
        /// sharing a curve key leave that key with the earlier pair's color. The chart then
        /// recolors its curves.
        /// </summary>
        public void UpdateChartColors()
        {
            if (SensorgramChartViewModel == null)
            {
                return;
            }

            var selectedKeyColor = new Dictionary<IKey, ChartColor>();
            foreach (var plotCurvePair in Model.SelectedTablePlotCurveModels)
            {
                var key = plotCurvePair.FirstCurve.CurveKey;
                if (!selectedKeyColor.ContainsKey(key))
                {
                    selectedKeyColor.Add(key, _colorByViewModel.GetColorForCurve(plotCurvePair));
                }
                key = plotCurvePair.SecondCurve.CurveKey;
                if (!selectedKeyColor.ContainsKey(key))
                {
                    selectedKeyColor.Add(key, _colorByViewModel.GetColorForCurve(plotCurvePair));
                }
            }
            SensorgramChartViewModel.SetColorForCurves();
        }

        public void UpdateReferenceLinesAndColumns()
        {
            SensorgramChartViewModel?.Update();
        }

        public void UpdateAfterBoundaryOrCurveAnalysisModeChanged()
        {
            SensorgramChartViewModel?.Update();
        }

        public void UpdateChart()
        {
            SensorgramChartViewModel.Update();
        }

        /// <summary>
        /// The flag keeps the marker panel and chart from being disposed a second time, while base
        /// disposal runs on each call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    SensorgramMarkerAssignmentViewModel.Dispose();
                    SensorgramChartViewModel.Dispose();
                }
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Hidden charts are not redrawn here; the chart updates when it becomes visible again.
        /// </summary>
        protected override void IsVisibleChanged()
        {
            if (!IsVisible)
            {
                return;
            }

            SensorgramChartViewModel.Update();
        }

        /// <summary>
        /// Only rebuilds the model's curves; this method triggers no chart redraw.
        /// </summary>
        public void AlignmentChanged()
        {
            Model.UpdateSensorgramChartCurves();
        }

        public void ColorByChanged()
        {
        }
    }
}
