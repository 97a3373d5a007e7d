/*
 * Presents a dashboard plot chart and wires its child view models around one shared PlotModel. The
 * constructor builds the chart settings, caption, chart, marker assignment and data label view
 * models from parts of that model. It gives the chart settings and the chart the same selection
 * model, which is built around this object. Most public methods are notifications from the owning
 * dashboard that are forwarded to the matching child. Chart selection and data label changes flow
 * the other way, first into the model and then out through the owner callback. Curve analysis and
 * PLA values are computed from the model on each read, so bindings see a change only when a
 * property change is raised.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotPresentation.Utilities;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Chart;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public class DashboardPlotChartViewModel : DashboardElementContentViewModelBase, IPlotChartSelectionCallback, IDataLabelsViewModelCallback
    {
        private readonly IDashboardPlotChartViewModelCallback _callback;
        private bool _disposed;
        private readonly ColorByLegend _colorByLegend;
        private int _selectedChartSettingTab;

        private PlotModel Model { get; }

        public PlotChartViewModel PlotChartViewModel { get; }

        public ChartSettingsViewModel ChartSettingsViewModel { get; }
        public ChartCaptionViewModel ChartCaptionViewModel { get; }
        public MarkerAssignmentViewModel MarkerAssignmentViewModel { get; }

        /// <summary>
        /// A string is a sequence of characters, so Any() is true exactly when the fit message is
        /// non-empty, and it is false whenever curve analysis mode is None.
        /// </summary>
        public bool CurveAnalysisFitTextVisible => CurveAnalysisFitInfo.Any();

        /// <summary>
        /// With curve analysis on, this reports missing concentration when no curve in the selected
        /// groups has a unique concentration in its response injection, and otherwise the fit
        /// message of the current curve analysis model, both as display names. For example,
        /// selected curves that all lack a unique concentration give the missing-concentration text
        /// even if the model has a fit message.
        /// </summary>
        public string CurveAnalysisFitInfo
        {
            get
            {
                if (Model.CurveAnalysisSettings.CurveAnalysisMode != CurveAnalysisMode.None)
                {
                    return EnumDisplayNames.ToDisplayName(!Model.CurvesInSelectedGroups().Any(c => c.ResponseInjection.UniqueConcentration.HasValue)
                        ? CurveAnalysisMissingData.Concentration
                        : Model.CurveAnalysisSettings.CurveAnalysisModel.FitMessage);
                }
                return string.Empty;
            }
        }

        public bool IsChartSettingsExpanded { get; set; }

        public int SelectedChartSettingTab
        {
            get { return _selectedChartSettingTab; }
            set { SetAndRaise(value, () => SelectedChartSettingTab, ref _selectedChartSettingTab); }
        }

        public bool IsPlaActive => Model.CurveAnalysisSettings.CurveAnalysisMode == CurveAnalysisMode.Pla;

        /// <summary>
        /// Read and written directly on the PLA model. Reads give false when the model, its
        /// settings or the PLA model is null, and writes are then ignored without notifying the
        /// owner. The setter raises no change notification itself; this class's
        /// CurveAnalysisModeChanged raises it for both PLA fit flags.
        /// </summary>
        public bool IsPlaCommonFit
        {
            get => Model?.CurveAnalysisSettingsModel?.PlaModel?.CommonFit ?? false;
            set
            {
                if (Model?.CurveAnalysisSettingsModel?.PlaModel == null)
                {
                    return;
                }
                Model.CurveAnalysisSettingsModel.PlaModel.CommonFit = value;
                _callback.CurveAnalysisModeChanged();
            }
        }

        /// <summary>
        /// Same pattern as IsPlaCommonFit, applied to the individual fit flag.
        /// </summary>
        public bool IsPlaIndividualFit
        {
            get => Model?.CurveAnalysisSettingsModel?.PlaModel?.IndividualFit ?? false;
            set
            {
                if (Model?.CurveAnalysisSettingsModel?.PlaModel == null)
                {
                    return;
                }
                Model.CurveAnalysisSettingsModel.PlaModel.IndividualFit = value;
                _callback.CurveAnalysisModeChanged();
            }
        }

        public bool IsLocked => Model.GxPFeature.IsLocked;
        public bool IsLockable => Model.GxPFeature.IsLockable;
        public DataLabelsViewModel DataLabelsViewModel { get; }

        /// <summary>
        /// One PlotChartSelectionModel built around this instance is shared by the chart settings
        /// and the chart. Initial right axis visibility is copied from the model here and
        /// afterwards changes only through RightAxisChanged. The color-by legend is kept in a field
        /// because CreateLegend reuses it. The data labels view model gets this object as its
        /// callback.
        /// </summary>
        public DashboardPlotChartViewModel(DashboardElementGuiStateModel guiState, PlotModel model, PlotChartDataCreator plotChartDataCreator, ColorByViewModel colorByViewModel, PlotCurvePointSourceDisplayNames curvePointDisplayNames,
            IAxisSettingCallback axisSettingCallback, IShowHideMarkersCallback showHideMarkersCallback, IDashboardPlotChartViewModelCallback callback, string evalItemName, IHelpManager help) : base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
        {
            _callback = callback;
            Model = model;
            ISelectionModel selectionCallback = new PlotChartSelectionModel(this);
            ChartSettingsViewModel = new ChartSettingsViewModel(Model.ChartSettingsModel, Model.RightAxisSettingsModel, selectionCallback, axisSettingCallback, Model.GxPFeature)
            {
                RightAxisVisible = Model.PlotRightYaxisColumn
            };
            ChartCaptionViewModel = new ChartCaptionViewModel(Model.ChartCaptionModel, true, Model.GxPFeature);
            _colorByLegend = new ColorByLegend(colorByViewModel);
            PlotChartViewModel = new PlotChartViewModel(Model, plotChartDataCreator, ChartSettingsViewModel, _colorByLegend, ChartCaptionViewModel, selectionCallback);
            MarkerAssignmentViewModel = new MarkerAssignmentViewModel(Model.ChartMarkerAssignmentModel, showHideMarkersCallback, Model.GxPFeature);
            DataLabelsViewModel = new DataLabelsViewModel(model.DataLabels, this, Model.GxPFeature, curvePointDisplayNames);
        }

        /// <summary>
        /// If the tab at index 3 is selected while PLA is not active, selection falls back to the
        /// first tab. The fit text is refreshed and the chart settings are told before the PLA
        /// flags are raised, so bindings re-read IsPlaActive and both fit flags from the updated
        /// model.
        /// </summary>
        public void CurveAnalysisModeChanged()
        {
            if (SelectedChartSettingTab == 3 && !IsPlaActive)
            {
                SelectedChartSettingTab = 0;
            }
            UpdateCurveAnalysisFitMessageText();
            ChartSettingsViewModel.PropertiesUpdated();
            RaisePropertyChanged(() => IsPlaActive);
            RaisePropertyChanged(() => IsPlaCommonFit);
            RaisePropertyChanged(() => IsPlaIndividualFit);
        }

        public void UpdateAfterNormalizationChanged()
        {
            ChartSettingsViewModel.ZoomOutIfNotZoomed();
        }

        public void ExcludeUpdated()
        {
            PlotChartViewModel.UpdateMarkers();
        }

        /// <summary>
        /// The _disposed flag keeps repeated calls from disposing the children twice, while base
        /// disposal still runs on each call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    ChartSettingsViewModel?.Dispose();
                    PlotChartViewModel?.Dispose();
                    MarkerAssignmentViewModel.Dispose();
                }
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        public void RightAxisChanged(bool plotRightYaxisColumn)
        {
            ChartSettingsViewModel.RightAxisVisible = plotRightYaxisColumn;
        }

        public void UpdateChartColors()
        {
            PlotChartViewModel.ChartColorsChanged();
        }

        /// <summary>
        /// Refreshes the fit text as well as zooming, because the missing-concentration check
        /// depends on which groups are selected.
        /// </summary>
        public void UpdateSelectedItems()
        {
            ChartSettingsViewModel?.ZoomOutIfNotZoomed();
            UpdateCurveAnalysisFitMessageText();
        }

        public void UpdateChart()
        {
            PlotChartViewModel.Update();
            PlotChartViewModel.CaptionViewModel.UpdateCaption();
        }

        /// <summary>
        /// Only in rate-of-response boundary mode, and only while the legend is hidden, the legend
        /// is moved to the right; a legend already placed elsewhere is kept.
        /// </summary>
        public void UpdateAfterBoundaryOrCurveAnalysisModeChanged()
        {
            if (Model.BoundariesSettings.BoundariesMode == BoundariesMode.RateOfResponse &&
                ChartSettingsViewModel.LegendPlacement == ChartLegendPosition.Hidden)
            {
                ChartSettingsViewModel.LegendPlacement = ChartLegendPosition.Right;
            }
        }

        /// <summary>
        /// The model selection is set before the owner is notified, so the owner reads the new
        /// selection.
        /// </summary>
        public void SelectedCurvesChangedFromChart(List<EvaluationManagement.CurveLogic.ICurveModel> selectedCurves)
        {
            Model.SetSelectionFromChart(selectedCurves);
            _callback.SelectedCurvesChangedFromChart();
        }

        public bool IsAnyChartCurveSelected()
        {
            return Model.ChartCurves.Selected.Any();
        }

        public bool IsChartCurveSelected(object item)
        {
            return Model.ChartCurves.Selected.Contains(item);
        }

        public void UpdateCurveAnalysisFitMessageText()
        {
            RaisePropertyChanged(() => CurveAnalysisFitInfo);
            RaisePropertyChanged(() => CurveAnalysisFitTextVisible);
        }

        /// <summary>
        /// Builds legend items from the model's color-by curve list with the same legend object the
        /// chart uses, then copies the title and items into an export view model for image output.
        /// </summary>
        public IImageViewModel CreateLegend()
        {
            var legendFromPlot = _colorByLegend.CreateLegendItems(Model.CreateAllColorByCurvesList());
            var pngLegend = new ExportLegendViewModel
            {
                Title = legendFromPlot.Title,
                LegendItems = legendFromPlot.LegendItems,
            };
            return pngLegend;
        }

        public void UpdateExcludeStates()
        {
            MarkerAssignmentViewModel.UpdateExcludeStates();
        }

        public void UpdateMarkerStates()
        {
            MarkerAssignmentViewModel.UpdateMarkerStates();
        }

        public void RecreateMarkersList()
        {
            MarkerAssignmentViewModel.RecreateMarkersList();
        }

        public void UpdateSelectionChanged()
        {
            MarkerAssignmentViewModel.UpdateSelectionChanged();
        }

        /// <summary>
        /// The marker assignment panel is refreshed before the chart markers are redrawn;
        /// CurveMarkersUpdated uses the same order.
        /// </summary>
        public void ExcludeDataUpdated()
        {
            MarkerAssignmentViewModel.ExcludeDataUpdated();
            PlotChartViewModel.UpdateMarkers();
        }

        public void CurveMarkersUpdated()
        {
            MarkerAssignmentViewModel.CurveMarkersUpdated();
            PlotChartViewModel.UpdateMarkers();
        }

        public void UpdateMarkers()
        {
            PlotChartViewModel.UpdateMarkers();
        }

        /// <summary>
        /// Raised by the data labels view model through IDataLabelsViewModelCallback and passed on
        /// to the owner unchanged.
        /// </summary>
        public void DataLabelSelectionChanged()
        {
            _callback.DataLabelSelectionChanged();
        }

        public void TableColumnsChanged()
        {
            DataLabelsViewModel.UpdateAvailableSelections();
        }
    }
}
