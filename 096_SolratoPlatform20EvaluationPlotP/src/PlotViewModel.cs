/*
 * Coordinates one plot evaluation item. It builds the dashboard panes (thumbnails, plot chart,
 * sensorgram chart, table and an optional classification pane), the settings panel items, and the
 * boundary and curve-analysis overlays over a single PlotModel, and it is the callback target for
 * all of them. Most notifications update the model and then fan out to the panes in a fixed order,
 * usually table columns before the chart, the chart before thumbnails, and reference lines and
 * colour-by last. The private _updateChart flag gates chart and thumbnail redraws, and
 * UpdateAfterSelectedVariableChanged clears it while it regroups so that it can redraw once at the
 * end. The curve-analysis overlays are disposed and rebuilt whenever the analysis mode,
 * normalisation or boundary connection changes, and the marker subscriptions made at construction
 * are removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Chart;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.GuiState;
using Solrato.Platform20.Evaluation.PlotPresentation.Utilities;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Template;
using Solrato.Platform20.Common.Resources.Components.DashboardView;
using Solrato.Platform20.Common.Resources.Styles;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    /// <summary>
    /// Implements many narrow callback interfaces so that each child view model can report its
    /// changes to this one object, which then decides which other panes must refresh.
    /// </summary>
    public sealed class PlotViewModel : EvaluationItemViewModel, IPlotDialogViewer,
        CutoffRanking.IBoundariesSettingsViewModelCallback,
        ISelectedReportPointCallback, ISelectedColumnCallback, IPlotColorByViewModelCallback,
        IThumbnailsViewModelCallback, IDashboardTableViewModelCallback,
        IDashboardPlotChartViewModelCallback, ICurveAnalysisBoundariesCallback, IBlsChangedCallback,
        IMachineLearningViewModelCallback, IParentGroupingViewModel, IAxisSettingsChangedCallback, IAxisSettingCallback,
        ReportPointAdjustment.IReportPointAdjustmentUpdateCallback, CurveAnalysis.BaseAndInterfaces.ICurveAnalysisBoundaryCallback,
        IShowHideMarkersCallback, IMarkersGuiState, IPlotGroupingViewModelCallback,
        CurveAnalysis.ICurveAnalysisSettingsCallback, IPlotImageViewModelCollectionCallback, IExportLegendImageViewModelCreator
    {
        /// <summary>
        /// Kept only for the channel-vs-channel information message in GroupingChanged; the child
        /// view models receive the constructor argument directly.
        /// </summary>
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Guards Dispose so that the handlers are removed and the children disposed only once.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// One shared instance is handed to the axes, the plot chart and the table, so setting its
        /// AdjustmentResponseType in OnAxisSettingsChanged changes the headings seen by all of
        /// them.
        /// </summary>
        private readonly PlotCurvePointSourceDisplayNames _displayNames;
        /// <summary>
        /// While false, UpdateChart, UpdateThumbnails and UpdateMarkers do nothing and
        /// CanUpdateChart returns false. It is false until late in the constructor and is cleared
        /// temporarily by UpdateAfterSelectedVariableChanged.
        /// </summary>
        private bool _updateChart;
        /// <summary>
        /// Boundary lines from the boundaries settings, drawn on the plot chart and the thumbnails.
        /// They are created once in the constructor and disposed in Dispose.
        /// </summary>
        private readonly ChartBoundaryLines _chartBoundaryLines;
        /// <summary>
        /// Exists only in Pla curve-analysis mode and is null otherwise, which is why every use
        /// goes through ?.
        /// </summary>
        private ChartBoundaryLines _curveAnalysisBoundaryLines;

        /// <summary>
        /// Exists in the Pla and Ec50 modes and is null in None; it is recreated whenever
        /// UpdateBoundariesAndCalculatedCurvesForCurveAnalysis runs.
        /// </summary>
        private ChartCalculatedCurves _chartCalculatedCurves;

        private PlotGroupingViewModel _groupingViewModel;
        /// <summary>
        /// Set only when the classification pane is created, so it stays null when that panel is
        /// not available, and the machine-learning visibility updates check it first.
        /// </summary>
        private DashboardElementViewModel _classificationDashboardElementViewModel;

        /// <summary>
        /// Casts the base model; the constructor accepts only a PlotModel.
        /// </summary>
        public PlotModel Model => (PlotModel)ModelBase;
        public new DashboardThumbnailsViewModel DashboardThumbnailsViewModel { get; }
        public DashboardPlotChartViewModel DashboardPlotChartViewModel { get; }
        public new DashboardSensorgramChartViewModel DashboardSensorgramChartViewModel { get; }
        public BlsViewModel MachineLearningViewModel { get; }
        public new DashboardTableViewModel DashboardTableViewModel { get; }
        public override ThumbnailListViewModel ThumbnailListViewModel => DashboardThumbnailsViewModel.ThumbnailListViewModel;
        public AxisSettingsViewModel AxisSettingsViewModel { get; }
        public ReportPointAdjustmentsViewModel ReportPointAdjustmentsViewModel { get; }

        public override bool IsThumbnailsVisible => DashboardThumbnailsViewModel.IsVisible;

        public bool IsSingleChannelData => Model.IsSingleChannelData;
        /// <summary>
        /// The null-conditional keeps this false while the curve-analysis settings view model has
        /// not been created yet.
        /// </summary>
        public bool IsPlaActive => CurveAnalysisSettingsViewModel?.SelectedCurveAnalysisMode == CurveAnalysisMode.Pla;
        /// <summary>
        /// Label text for the log-scale option; in Pla mode it mentions relative potency only.
        /// UpdateAfterCurveAnalysisModeChanged raises its change notification.
        /// </summary>
        public string ShowLogRelativePotency => IsPlaActive ? "Show logarithmic for relative potency" : "Show logarithmic for relative potency and EC50";

        public bool IsCurveMarkersShown => Model.IsCurveMarkersShown;

        /// <summary>
        /// Lighter refresh than CurveAnalysisModeChanged: it only updates the label, the table and
        /// the plot chart for the current mode, without rebuilding columns or overlays.
        /// </summary>
        public void UpdateAfterCurveAnalysisModeChanged()
        {
            RaisePropertyChanged(() => ShowLogRelativePotency);
            DashboardTableViewModel.UpdateAfterCurveAnalysisModeChanged();
            DashboardPlotChartViewModel.CurveAnalysisModeChanged();
        }

        /// <summary>
        /// Common path for any change to the analysed data. It is reached from left and bottom axis
        /// changes, grouping, filter, adjustment, variable and machine-learning changes. Axis
        /// column choices are refreshed from the table before the table rebuilds its columns. The
        /// boundary and curve-analysis update then runs before the axes re-check their selections
        /// against the new columns, and the machine-learning info comes last.
        /// </summary>
        public void CurveAnalysisModeChanged()
        {
            AxisSettingsViewModel.UpdateColumnChoices(DashboardTableViewModel.PlotTableViewModel);
            DashboardTableViewModel.UpdateColumnsFromModelAndCurveAnalysis();
            UpdateChartThumbnailsReferenceLineAndColorBy();
            UpdateAfterBoundaryOrCurveAnalysisChanged(false);
            AxisSettingsViewModel.UpdateAxisAfterColumnsChanged();
            UpdateAfterCurveAnalysisModeChanged();
            ReportPointAdjustmentsViewModel.UpdateAvailableAdjustments();
            UpdateMachineLearningInfo();
        }

        /// <summary>
        /// The table changed which groups are selected, so the thumbnail groups, the chart curves
        /// and the colour-by choices follow.
        /// </summary>
        public void UpdateAfterGroupSelectionChangedFromCurveAnalysisTable()
        {
            DashboardThumbnailsViewModel.HandleGroupsChanged();
            UpdateChartCurves();
            ColorByViewModel.Update();
        }

        public void UpdateAfterNormalizationChanged()
        {
            // The overlays are rebuilt first so that the chart, thumbnail and reference-line
            // refresh further down draws the new calculated curves.
            UpdateBoundariesAndCalculatedCurvesForCurveAnalysis();
            AxisSettingsViewModel.UpdateColumnChoices(DashboardTableViewModel.PlotTableViewModel);
            AxisSettingsViewModel.UpdateAxisAfterColumnsChanged();
            UpdateChartThumbnailsReferenceLineAndColorBy();
            DashboardPlotChartViewModel.UpdateAfterNormalizationChanged();

            DashboardPlotChartViewModel.UpdateCurveAnalysisFitMessageText();


            ReportPointAdjustmentsViewModel.UpdateInjectReportPointSelection();
        }

        /// <summary>
        /// Empty when analysable data exists. Otherwise it separates two cases: curves exist but no
        /// report point does, or no curve is grouped at all (see UpdateAnalysableDataAvailable).
        /// </summary>
        public override string NoAnalysableDataAvailableText =>
            IsAnalysableDataAvailable ? "" :
            Model.GroupingModel.Curves.Any() ? "No report points available" : "No sensorgrams selected";

        protected override void IsBusyChangedHandler()
        {
            RaisePropertyChanged(() => IsBusy);
        }

        public InjectionsViewModel InjectionsViewModel { get; }
        public CurveFilterViewModel FilterViewModel { get; }

        public IGxPFeature GxPFeature => Model.GxPFeature;

        /// <summary>
        /// Created on first read, collapsed, and reused afterwards; the settings item list in the
        /// constructor is where it is first needed.
        /// </summary>
        public PlotGroupingViewModel PlotGroupingViewModel => _groupingViewModel ?? (_groupingViewModel = new PlotGroupingViewModel(Model, this) { IsExpanded = false });
        public BoundariesSettingsViewModel BoundariesSettingsViewModel { get; }
        public CurveAnalysisSettingsViewModel CurveAnalysisSettingsViewModel { get; }
        public ColorByViewModel ColorByViewModel { get; }
        public bool IsExcludedDataShown => Model.IsExcludedDataShown;

        /// <summary>
        /// The service mode manager and the unit name provider are accepted for the item handler
        /// that passes them; this view model does not use them.
        /// </summary>
        public PlotViewModel(PlotModel model, IProgressService progressService, IDialogService dialogService, IHelpManager help,
            IServiceModeManager serviceModeManager = null, IConcentrationUnitDisplayNameProvider concentrationUnitDisplayNameProvider = null)
            : base(model)
        {
            _dialogService = dialogService;
            // The concentration unit comes from the curves that pass the filter at construction
            // time, and the adjustment response type comes from the model's current assignment.
            _displayNames = new PlotCurvePointSourceDisplayNames(EnumDisplayNames.ConcentrationUnitFor(Model.CurveFilterModel.FilteredCurves),
                Model.ReportPointAdjustmentModel.AssignedAdjustmentResponseType);

            // Colour-by and the axes come first: the chart data creator and the panes read them.
            ColorByViewModel = PlotColorByViewModel.Create(Model, Model, this);
            // Needs _displayNames, so it must follow it, and it must exist before the chart data
            // creator and the panes that take it.
            AxisSettingsViewModel = SetupAxisSettings();
            // One data creator is shared by the thumbnails and the plot chart, so both draw from
            // the same colour-by and axis settings.
            var plotChartDataCreator = new PlotChartDataCreator(Model, ColorByViewModel, AxisSettingsViewModel, new PlotTooltip(Model.CurveTooltipInjectionDataProvider));

            // Created before the panes because the sensorgram chart takes its
            // BlsMachineLearningViewModel, and the classification pane later uses its
            // DashboardClassificationViewModel.
            MachineLearningViewModel = new BlsViewModel(Model.Name, Model.MachineLearningModel, this, help, Model.SelectedTableCurves,
                Model.GuiState.ClassificationDashboardGuiState, dialogService, progressService, this);
            DashboardThumbnailsViewModel = new DashboardThumbnailsViewModel(Model.GuiState.ThumbnailDashboardGuiState, Model, plotChartDataCreator,
                ColorByViewModel, dialogService, this, this, Model.Name, help);
            DashboardPlotChartViewModel = new DashboardPlotChartViewModel(Model.GuiState.PlotChartDashboardGuiState, Model, plotChartDataCreator,
                ColorByViewModel, _displayNames, this, this, this, Model.Name, help);
            DashboardTableViewModel = new DashboardTableViewModel(Model.GuiState.TableDashboardGuiState, Model, dialogService, _displayNames,
                this, this, this, Model.Name, help);
            DashboardSensorgramChartViewModel = new DashboardSensorgramChartViewModel(Model.GuiState.SensorgramChartDashboardGuiState, Model,
                ColorByViewModel, AxisSettingsViewModel, dialogService, this, Model.Name, Model.GxPFeature, help,
                MachineLearningViewModel.BlsMachineLearningViewModel);

            // The boundary lines are drawn on the plot chart, so the chart must exist first.
            BoundariesSettingsViewModel = new BoundariesSettingsViewModel(Model, DashboardThumbnailsViewModel, dialogService, this);
            // Draws the boundaries from the settings view model onto the thumbnails and the plot
            // chart.
            _chartBoundaryLines = new ChartBoundaryLines(BoundariesSettingsViewModel, DashboardThumbnailsViewModel,
                DashboardPlotChartViewModel.PlotChartViewModel, Model.GxPFeature);
            CurveAnalysisSettingsViewModel = new CurveAnalysisSettingsViewModel(Model, this, Model.GxPFeature);
            ReportPointAdjustmentsViewModel = new ReportPointAdjustmentsViewModel(Model, dialogService, this, this, Model.GxPFeature, this);
            InjectionsViewModel = new InjectionsViewModel(Model.VariableInjections, null, Model.VariableAndResponseInjections, "", this, Model.GxPFeature);
            FilterViewModel = new CurveFilterViewModel(Model.CurveFilterModel, this, Model.GxPFeature);

            // Removed again in Dispose, handler by handler.
            ListenToMarkers();
            // A rename is forwarded to each pane's window title by ModelNameChanged.
            Model.ItemNameChanged += ModelNameChanged;

            // The axes get their column choices from the table; the visibility setter also sets
            // the visibility of the other settings items through AllAxisSettingsVisibleChanged.
            AxisSettingsViewModel.UpdateColumnChoices(DashboardTableViewModel.PlotTableViewModel);
            AxisSettingsViewModel.AllAxisSettingsVisible = !Model.IsChannelByChannel;
            // Redraws are enabled only now that every pane and overlay holder exists, and the next
            // two calls build the curve-analysis overlays and draw everything once.
            _updateChart = true;
            UpdateBoundariesAndCalculatedCurvesForCurveAnalysis();
            UpdateChartThumbnailsReferenceLineAndColorBy();

            CreateDashboardViewModel(Model, false, dialogService);
            var settingItems = new List<ISettingsPanelItemViewModel>
            {
                InjectionsViewModel, PlotGroupingViewModel, AxisSettingsViewModel, ReportPointAdjustmentsViewModel,
                BoundariesSettingsViewModel, CurveAnalysisSettingsViewModel, MachineLearningViewModel.MachineLearningSettingsViewModel
            };
            // Computed before the settings panel is built because the panel receives the current
            // value of the flag.
            UpdateAnalysableDataAvailable();
            EvalItemSettingsPanelViewModel = new EvalItemSettingsPanelViewModel(FilterViewModel, DashboardViewModel, settingItems, Model.GuiState, IsAnalysableDataAvailable);
        }

        /// <summary>
        /// Maps each dashboard element identifier to its pane. The first two defaults are 0,0 for
        /// thumbnails, 1,0 for the plot, 1,1 for the sensorgram chart, 2,0 for the table and 2,1
        /// for classification; the third is false only for classification. An unknown identifier
        /// throws ArgumentException.
        /// </summary>
        protected override DashboardElementViewModel CreateDashboardElementViewModel(
            string dashboardElementIdentifier)
        {
            if (dashboardElementIdentifier == PlotGuiStateModel.ThumbnailsDashboardElementId)
            {
                // Thumbnails get an Auto size; every other pane gets a Star size.
                var gui = new DashboardElementGuiDefaults(0, 0, true,
                    new GridLength(1, GridUnitType.Auto));

                var dashboardElement = new DashboardElementViewModel(
                    PlotGuiStateModel.ThumbnailsDashboardElementId,
                    DashboardElementType.Thumbnail,
                    gui,
                    DashboardThumbnailsViewModel);

                // IsThumbnailsVisible reads the pane's visibility, so binding sources are told
                // when the element is shown or hidden.
                dashboardElement.ItemOnIsVisibleChanged += (sender, args) => RaisePropertyChanged(() => IsThumbnailsVisible);

                return dashboardElement;
            }

            if (dashboardElementIdentifier == PlotGuiStateModel.PlotChartDashboardElementId)
            {
                var gui = new DashboardElementGuiDefaults(1, 0, true,
                    new GridLength(1, GridUnitType.Star));

                return new DashboardElementViewModel(
                    PlotGuiStateModel.PlotChartDashboardElementId,
                    DashboardElementType.Plot,
                    gui,
                    DashboardPlotChartViewModel);
            }

            if (dashboardElementIdentifier == PlotGuiStateModel.SensorgramChartDashboardElementId)
            {
                var gui = new DashboardElementGuiDefaults(1, 1, true,
                    new GridLength(1, GridUnitType.Star));

                return new DashboardElementViewModel(
                    PlotGuiStateModel.SensorgramChartDashboardElementId,
                    DashboardElementType.Chart,
                    gui,
                    DashboardSensorgramChartViewModel);
            }

            if (dashboardElementIdentifier == PlotGuiStateModel.TableDashboardElementId)
            {
                var gui = new DashboardElementGuiDefaults(2, 0, true,
                    new GridLength(1, GridUnitType.Star));

                return new DashboardElementViewModel(
                    PlotGuiStateModel.TableDashboardElementId,
                    DashboardElementType.Table,
                    gui,
                    DashboardTableViewModel);
            }

            if (dashboardElementIdentifier == PlotGuiStateModel.ClassificationDashboardElementId)
            {
                // Returning null leaves _classificationDashboardElementViewModel unset, so the
                // later machine-learning visibility updates skip the pane.
                if (!Model.PlotFeatureAvailability.IsClassificationPanelAvailable)
                {
                    return null;
                }

                var gui = new DashboardElementGuiDefaults(2, 1, false, new GridLength(1, GridUnitType.Star));
                // Kept so that UseMachineLearningChanged and UpdateMachineLearningInfo can show or
                // hide this pane later.
                _classificationDashboardElementViewModel = new DashboardElementViewModel(PlotGuiStateModel.ClassificationDashboardElementId,
                    DashboardElementType.Classification,
                    gui,
                    MachineLearningViewModel.DashboardClassificationViewModel);
                return _classificationDashboardElementViewModel;
            }

            throw new ArgumentException("Unhandled dash board element identifier.",
                nameof(dashboardElementIdentifier));
        }


        public void UpdateAfterBoundaryConnectionChanged()
        {
            UpdateBoundariesAndCalculatedCurvesForCurveAnalysis();
        }


        /// <summary>
        /// Disposes both curve-analysis overlays first, so stale lines never stay on the chart, and
        /// then creates what the current mode needs. None creates nothing, Pla creates boundary
        /// lines from the table's selected boundary parent plus calculated curves, and Ec50 creates
        /// calculated curves only. Any other mode throws NotSupportedException.
        /// </summary>
        private void UpdateBoundariesAndCalculatedCurvesForCurveAnalysis()
        {
            _chartCalculatedCurves?.Dispose();
            _chartCalculatedCurves = null;

            _curveAnalysisBoundaryLines?.Dispose();
            _curveAnalysisBoundaryLines = null;

            // Both overlays read the table's selection, so without the table pane they stay
            // cleared.
            if (DashboardTableViewModel == null)
            {
                return;
            }

            CurveAnalysisMode curveAnalysisMode = Model.CurveAnalysisSettingsModel.CurveAnalysisMode;
            switch (curveAnalysisMode)
            {
                case CurveAnalysisMode.None:
                    break;

                case CurveAnalysisMode.Pla:
                    _curveAnalysisBoundaryLines = new ChartBoundaryLines(
                        DashboardTableViewModel.SelectedBoundaryParent,
                        DashboardThumbnailsViewModel, DashboardPlotChartViewModel.PlotChartViewModel,
                        Model.GxPFeature);

                    _chartCalculatedCurves = new ChartCalculatedCurves(
                        DashboardTableViewModel,
                        DashboardThumbnailsViewModel,
                        DashboardPlotChartViewModel.PlotChartViewModel,
                        ColorByViewModel.GetColorForAllCurvesOrBlackNoMatch);
                    break;

                case CurveAnalysisMode.Ec50:
                    _chartCalculatedCurves = new ChartCalculatedCurves(
                        DashboardTableViewModel,
                        DashboardThumbnailsViewModel,
                        DashboardPlotChartViewModel.PlotChartViewModel,
                        ColorByViewModel.GetColorForAllCurvesOrBlackNoMatch);
                    break;

                default:
                    throw new NotSupportedException("Curve analysis mode not supported. " + Model.CurveAnalysisSettingsModel.CurveAnalysisMode);
            }
        }

        /// <summary>
        /// The bottom axis alone can be combined. The bottom and right axes share the plain
        /// callback, while the left axis gets the left-axis callback that sets the
        /// isLeftAxisChanging flag.
        /// </summary>
        private AxisSettingsViewModel SetupAxisSettings()
        {
            var result = new AxisSettingsViewModel(Model, this)
            {
                BottomAxisViewModel = new AxisViewModel("BottomAxis", Model.BottomAxis, Model, this, this, new AxisSettingsCallback(this), _displayNames)
                {
                    CanBeCombined = true,
                    Position = AxisPosition.Bottom
                },
                RightAxisViewModel = new AxisViewModel("RightAxis", Model.RightAxis, Model, this, this, new AxisSettingsCallback(this), _displayNames)
                {
                    Position = AxisPosition.Right
                },
                LeftAxisViewModel = new AxisViewModel("LeftAxis", Model.LeftAxis, Model, this, this, new LeftAxisSettingsCallback(this), _displayNames)
                {
                    Position = AxisPosition.Left
                }
            };

            return result;
        }

        /// <summary>
        /// Marker changes from all five marker assignments go to MarkersUpdated. Exclude changes go
        /// to ChartExcludeUpdated, except those from the sensorgram chart, which go to
        /// SensorgramExcludeUpdated.
        /// </summary>
        private void ListenToMarkers()
        {
            Model.ChartMarkerAssignmentModel.MarkersUpdated += MarkersUpdated;
            Model.ChartMarkerAssignmentModel.ExcludeUpdated += ChartExcludeUpdated;
            Model.TableMarkerAssignmentModel.MarkersUpdated += MarkersUpdated;
            Model.TableMarkerAssignmentModel.ExcludeUpdated += ChartExcludeUpdated;
            Model.SensorgramChartMarkerAssignmentModel.MarkersUpdated += MarkersUpdated;
            Model.SensorgramChartMarkerAssignmentModel.ExcludeUpdated += SensorgramExcludeUpdated;
            Model.ReportPointAdjustmentModel.BlankSubtractionModel.CurveMarkerAssignment.MarkersUpdated += MarkersUpdated;
            Model.ReportPointAdjustmentModel.BlankSubtractionModel.CurveMarkerAssignment.ExcludeUpdated += ChartExcludeUpdated;
            Model.ReportPointAdjustmentModel.AdjustmentForControlModel.CurveMarkerAssignment.MarkersUpdated += MarkersUpdated;
            Model.ReportPointAdjustmentModel.AdjustmentForControlModel.CurveMarkerAssignment.ExcludeUpdated += ChartExcludeUpdated;
        }

        /// <summary>
        /// When the exclusion was applied, only the sensorgram chart curves are deselected, and the
        /// per-pane exclude-state refresh that ChartExcludeUpdated does is skipped.
        /// </summary>
        private void SensorgramExcludeUpdated(object sender, CurveMarkerUpdateEventArgs e)
        {
            if (e.Applied)
            {
                Model.DeselectAllSensorgramChartCurves();
            }

            ExcludeUpdated(e.ChangedCurves);
        }

        /// <summary>
        /// When the exclusion was applied, every curve is deselected before the shared update, and
        /// then each pane refreshes its exclude states.
        /// </summary>
        private void ChartExcludeUpdated(object sender, CurveMarkerUpdateEventArgs e)
        {
            if (e.Applied)
            {
                Model.DeselectAllCurves();
            }

            ExcludeUpdated(e.ChangedCurves);
            DashboardPlotChartViewModel.UpdateExcludeStates();
            DashboardTableViewModel.UpdateExcludeStates();
            DashboardSensorgramChartViewModel.UpdateExcludeStates();
        }

        /// <summary>
        /// The model returns the affected curves and reports whether the curve models used for
        /// excluded data changed. The boundary and curve-analysis refresh runs only in that case or
        /// while curve analysis is active. Chart curves and thumbnails are redrawn only if that
        /// flag is set or some axis uses a formula point source. The table, markers, plot chart and
        /// selection are always refreshed.
        /// </summary>
        private void ExcludeUpdated(List<IKey> changedCurves)
        {
            var curves = Model.UpdateAfterExcludeCurveChanged(changedCurves, out bool curveModelsBeForExcludedChanged);
            if (curveModelsBeForExcludedChanged || Model.IsCurveAnalysisActive)
            {
                UpdateAfterBoundaryOrCurveAnalysisChanged(false);
            }

            BoundariesSettingsViewModel.RecalculationNeeded();

            DashboardSensorgramChartViewModel.ExcludeUpdated();

            if (AxisSettingsViewModel.AnyFormulaPointSourceInAnyAxis() || curveModelsBeForExcludedChanged)
            {
                UpdateChartCurves();
                UpdateThumbnails();
            }

            DashboardTableViewModel.ExcludeUpdated(curves);
            // Passes the affected curves as a non-external change, so UpdateMarkers takes its
            // lighter branch unless the list is null.
            UpdateMarkers(curves, null, false);
            DashboardPlotChartViewModel.ExcludeUpdated();
            UpdateAfterCurveSelectionChanged();
        }

        /// <summary>
        /// The model turns the changed keys into curve models, and the table, the sensorgram chart,
        /// the thumbnails and the plot chart then refresh their markers.
        /// </summary>
        private void MarkersUpdated(object sender, CurveMarkerUpdateEventArgs e)
        {
            var curves = Model.UpdateAfterCurveMarkerChanged(e.ChangedCurves);
            DashboardTableViewModel.MarkersUpdated(curves);
            DashboardSensorgramChartViewModel.UpdateMarkerStates();
            UpdateMarkers(curves, null, false);
            DashboardPlotChartViewModel.UpdateMarkerStates();
        }

        /// <summary>
        /// Unlike the table path below, this does not update the curve-analysis boundary lines; the
        /// calculated curves, the thumbnails and the fit message are refreshed.
        /// </summary>
        public void CurveAnalysisBoundariesUpdatedFromChart()
        {
            _chartCalculatedCurves?.UpdateCurves(ColorByViewModel.GetColorForAllCurvesOrBlackNoMatch);
            DashboardThumbnailsViewModel.CurveAnalysisBoundariesUpdated(DashboardTableViewModel.SelectedBoundaryParent,
                DashboardTableViewModel.SelectedCurveParent);

            DashboardPlotChartViewModel.UpdateCurveAnalysisFitMessageText();
        }

        /// <summary>
        /// A boundary edited in the table also moves the Pla boundary lines on the chart, followed
        /// by the calculated curves, the thumbnails and the fit message.
        /// </summary>
        public void CurveAnalysisBoundariesUpdatedFromTable()
        {
            _curveAnalysisBoundaryLines?.UpdateLines();
            _chartCalculatedCurves?.UpdateCurves(ColorByViewModel.GetColorForAllCurvesOrBlackNoMatch);
            DashboardThumbnailsViewModel.CurveAnalysisBoundariesUpdated(DashboardTableViewModel.SelectedBoundaryParent,
                                                                        DashboardTableViewModel.SelectedCurveParent);
            DashboardPlotChartViewModel.UpdateCurveAnalysisFitMessageText();

        }

        /// <summary>
        /// Selects every curve group that contains at least one changed curve, matching on
        /// CurveKey. For example, a change to curve A selects a group holding A and B. The query is
        /// lazy and is evaluated only when enumerated, which happens inside UpdateMarkers after the
        /// chart curves are rebuilt from the groups.
        /// </summary>
        public override void UpdateMarkersForExternalChanges(IReadOnlyList<ICurveModel> changedExcludeAndCurveMarkerCurves)
        {
            DashboardTableViewModel.UpdateMarkersForExternalChanges();
            var changedCurveGroupModels =
                Model.GroupingModel.PlotCurveGroups.Where(cg =>
                        cg.Curves.Any(c => changedExcludeAndCurveMarkerCurves.Select(uc => uc.CurveKey).Contains(c.CurveKey)));

            ReportPointAdjustmentsViewModel.UpdateAfterExternalChanges();
            UpdateMarkers(null, changedCurveGroupModels, true);
            ColorByViewModel.Update();
        }

        /// <summary>
        /// Does nothing while redraws are suppressed. External changes, or a null curve list,
        /// redraw the whole chart. Otherwise the table's x column is synced, and the colour-by and
        /// the chart's markers are updated only when CanUpdateChart allows it. Sensorgram and table
        /// markers are refreshed in both branches.
        /// </summary>
        private void UpdateMarkers(List<ICurveModel> changedCurves, IEnumerable<CurveGroupModel> curveGroupModels, bool isExternalChanges)
        {
            if (!_updateChart)
            {
                return;
            }

            Model.UpdateChartCurvesFromGroups();
            DashboardThumbnailsViewModel.UpdateMarkers(changedCurves, curveGroupModels,
                DashboardTableViewModel.SelectedCurveParent, isExternalChanges);

            if (isExternalChanges || changedCurves == null)
            {
                UpdateChart();
            }
            else
            {
                DashboardTableViewModel.UpdateCurrentXColumn(AxisSettingsViewModel.BottomAxisViewModel);
                if (CanUpdateChart())
                {
                    ColorByViewModel.Update();
                    DashboardPlotChartViewModel.UpdateMarkers();
                }
            }

            DashboardSensorgramChartViewModel.UpdateMarkers();
            DashboardTableViewModel.UpdateMarkers();
        }

        /// <summary>
        /// The model recalculates results for the externally excluded curves first, so that the
        /// adjustments and boundaries refresh against the new results.
        /// </summary>
        public override void UpdateExcludeForExternalChanges(IReadOnlyList<ICurveModel> changedExcludeAndCurveMarkerCurves)
        {
            Model.UpdateResultForCurveExcludeChanges(changedExcludeAndCurveMarkerCurves);
            ReportPointAdjustmentsViewModel.UpdateAllProperties();
            BoundariesSettingsViewModel.RecalculationNeeded();

            BoundariesSettingsViewModel.UpdateBoundaryViewModelForScreen(true);
            UpdateAfterBoundaryOrCurveAnalysisChanged(false);
        }

        /// <summary>
        /// Marker definitions themselves changed, so each pane rebuilds its marker list rather than
        /// updating states.
        /// </summary>
        public override void UpdateMarkerDefinitionsForExternalChanges()
        {
            DashboardPlotChartViewModel.RecreateMarkersList();
            DashboardTableViewModel.RecreateMarkersList();
            DashboardSensorgramChartViewModel.RecreateMarkersList();
        }

        /// <summary>
        /// Delegates image creation to the thumbnail pane, which receives this view model as its
        /// callback.
        /// </summary>
        public override IImageViewModelCollection CreateImageViewModelCollection(ThumbnailChartSize chartSize,
            bool isExcludedDataShown, IDictionary<string, int> groupKeyToNumberMap)
        {
            return DashboardThumbnailsViewModel.CreateImageViewModelCollection(chartSize, isExcludedDataShown, this);
        }

        /// <summary>
        /// The left axis reacts to the new report point first. The full curve-analysis refresh then
        /// rebuilds columns and overlays before the adjusted values are redrawn.
        /// </summary>
        public void ReportPointAdjustmentChanged()
        {
            AxisSettingsViewModel.ReportPointForLeftAxisChanged();
            CurveAnalysisModeChanged();
            UpdateAfterAdjustmentChanged();
        }

        /// <summary>
        /// Pane updates run only when CanUpdateChart allows them; the colour-by and the
        /// machine-learning settings are refreshed either way.
        /// </summary>
        public void UpdateAfterAdjustmentChanged()
        {
            if (CanUpdateChart())
            {
                DashboardTableViewModel.UpdateAfterAdjustmentChanged();
                if (_updateChart)
                {
                    UpdateChart();
                }

                UpdateThumbnails();
                DashboardSensorgramChartViewModel.UpdateAfterAdjustmentChanged();
            }

            ColorByViewModel.Update();
            MachineLearningViewModel.MachineLearningSettingsViewModel.UpdateProperties();
        }

        public void GroupingIncludedChanged()
        {
            GroupingChanged();
        }

        /// <summary>
        /// Besides the shared grouping update, switching into channel-by-channel mode also
        /// refreshes the curve-analysis settings.
        /// </summary>
        public void GroupingModeChanged()
        {
            GroupingChanged();

            if (Model.IsChannelByChannel)
            {
                CurveAnalysisSettingsViewModel.UpdateAfterCurveAnalysisModeChanged();
            }
        }

        /// <summary>
        /// In channel-by-channel mode an information message appears when no valid x/y pair exists,
        /// and the update is treated as a left-axis change. The right-axis setting is hidden and
        /// the machine-learning info is refreshed. Both modes end with the curve-analysis refresh
        /// and then set axis-setting visibility, which is off only in channel-by-channel mode.
        /// </summary>
        private void GroupingChanged()
        {
            if (Model.IsChannelByChannel)
            {
                if (!Model.AnyValidChannelByChannelData)
                {
                    _dialogService.ShowMessageBoxInfo("Only x and y responses from the same cycle and solution are included in channel vs channel plots");
                }

                UpdateAfterGroupingChange(true);
                ReportPointAdjustmentsViewModel.UpdateAllProperties();
                AxisSettingsViewModel.SetRightAxisSettingVisible(false);
                UpdateMachineLearningInfo();
            }
            else
            {
                UpdateAfterGroupingChange(false);
            }

            CurveAnalysisModeChanged();
            AxisSettingsViewModel.AllAxisSettingsVisible = !Model.IsChannelByChannel;
        }

        /// <summary>
        /// Pushes the axis settings into the model and passes an empty source list, so that no
        /// report point columns are added to the table by this path.
        /// </summary>
        private void UpdateAfterGroupingChange(bool isLeftAxisChanging)
        {
            AxisSettingsViewModel.UpdateModelForAxisSettings();
            AxisSettingsViewModel.ReportPointAdjustmentUpdated();
            UpdateAfterAxisSettingsChanged(new List<ICurvePointSource>(), isLeftAxisChanging);
            UpdateAfterGroupingChange();
            ReportPointAdjustmentsViewModel.UpdateAvailableAdjustments();
        }

        public void SelectedCurvesChangedFromChart()
        {
            UpdateAfterCurveSelectionChanged();
        }

        public void SelectedCurvesChangedFromTable()
        {
            UpdateAfterCurveSelectionChanged();
        }

        /// <summary>
        /// The two charts refresh their selection before the plot chart redraws, and the table and
        /// machine-learning view follow.
        /// </summary>
        private void UpdateAfterCurveSelectionChanged()
        {
            DashboardPlotChartViewModel.UpdateSelectionChanged();
            DashboardSensorgramChartViewModel.UpdateSelectionChanged();
            UpdateChart();
            DashboardTableViewModel.UpdateSelectionChanged();
            MachineLearningViewModel.UpdateAfterSelectionChanged();
        }

        public override void UpdateAfterFilterChanged()
        {
            // Snapshot of the groups from a shallow clone before the filter is applied, so that
            // ApplySelection and the thumbnail pane can compare the old groups with the new ones.
            var beforeChange = ((GroupingModel)Model.GroupingModel.ShallowClone()).CurveGroups.ToList<ICurveGroupModel>();
            var curveAnalysisCalcStrategyOld = Model.CurveAnalysisSettingsModel.CurveAnalysisMode;
            Model.UpdateCurvesFromCurveFilter();
            var afterChange = Model.GroupingModel.CurveGroups.Cast<ICurveGroupModel>().ToList();

            GroupingUpdateStrategy.ApplySelection(afterChange, beforeChange);

            ReportPointAdjustmentsViewModel.UpdateAfterFilterChanged();
            DashboardThumbnailsViewModel.FilterChanged(afterChange, beforeChange);
            // A filter change always clears the boundaries mode.
            BoundariesSettingsViewModel.BoundariesMode = BoundariesMode.None;

            // Channel-by-channel needs at least two channels, so single-channel data falls back to
            // plain channel grouping.
            if (PlotGroupingViewModel.GroupingMode == PlotCurveGroupingMode.ChannelByChannel && IsSingleChannelData)
            {
                PlotGroupingViewModel.GroupingMode = PlotCurveGroupingMode.Channel;
            }

            // The model may change the curve-analysis mode while applying the filter; only then is
            // the full curve-analysis refresh run.
            if (curveAnalysisCalcStrategyOld != Model.CurveAnalysisSettingsModel.CurveAnalysisMode)
            {
                CurveAnalysisModeChanged();
            }

            // The same steps as UpdateAfterReportPointsChanged, except that available response
            // types are not recomputed and no columns are added to the table.
            AxisSettingsViewModel.ReportPointAdjustmentChanged();
            DashboardTableViewModel.UpdateAfterReportPointsChanged();
            ReportPointAdjustmentsViewModel.UpdateTitle();
            AxisSettingsViewModel.ReportPointsChanged();
            OnAxisSettingsChanged(false, AddColumnsStatus.DoNotAddColumnsToTable);
            ColorByViewModel.Update();
            PlotGroupingViewModel.Refresh();
            UpdateAnalysableDataAvailable();
        }

        private void UpdateReportPoints()
        {
            UpdateAfterReportPointsChanged(AddColumnsStatus.DoNotAddColumnsToTable);
        }

        public override void UpdateSelections()
        {
            UpdateSelectedItems();
        }

        public override void UpdateDatabaseQueries()
        {
            MachineLearningViewModel.MachineLearningViewModel.UpdateDatabaseQueries();
        }

        /// <summary>
        /// Report point columns are refreshed only when the model reports that the available report
        /// points changed; regrouping and the general Update always run.
        /// </summary>
        public override void UpdatePendingReportPointEditsItemSpecific()
        {
            if (Model.UpdateAvailableReportPoints())
            {
                UpdateReportPoints();
            }
            Model.UpdateCurvesFromCurveFilter();
            Model.UpdateReportPointAdjustment();
            UpdateAfterGroupingChange();
            Update();
            DashboardTableViewModel.UpdatePendingReportPointEditsItemSpecific();
            UpdateAnalysableDataAvailable();
        }

        public override void UpdatePendingVariableEditsItemSpecific()
        {
            Model.UpdateMajor();
            PlotGroupingViewModel.UpdateGroupingChoices();
            InjectionsViewModel.UpdateVariableAndResponseInjections(Model.VariableInjections, null);
            UpdateAfterGroupingChange();
            Update();
            UpdateAfterBoundaryOrCurveAnalysisChanged(true);
            DashboardTableViewModel.UpdateAfterVariableChanges();
            UpdateAnalysableDataAvailable();
        }

        /// <summary>
        /// Run property edits take exactly the variable-edit path.
        /// </summary>
        public override void UpdatePendingRunPropertiesEditsItemSpecific()
        {
            UpdatePendingVariableEditsItemSpecific();
        }

        public override void UpdatePendingMajorChangeItemSpecific()
        {
            Model.UpdateMajor();

            if (Model.UpdateAvailableReportPoints())
            {
                // Unlike the report point edit path, a major change adds the current report point
                // columns to the table.
                UpdateAfterReportPointsChanged(AddColumnsStatus.AddColumnsToTable);
            }

            InjectionsViewModel.UpdateVariableAndResponseInjections(Model.VariableInjections, null);
            PlotGroupingViewModel.UpdateGroupingChoices();
            UpdateAfterGroupingChange();
            Update();
            DashboardTableViewModel.UpdatePendingMajorChangeItemSpecific();
            UpdateAnalysableDataAvailable();
        }

        /// <summary>
        /// True only with at least one grouped curve and at least one report point; both
        /// NoAnalysableDataAvailableText and the settings panel depend on it.
        /// </summary>
        private void UpdateAnalysableDataAvailable()
        {
            IsAnalysableDataAvailable = Model.GroupingModel.Curves.Any() && Model.ReportPoints.Any();
        }

        public override void UpdateAfterSelectedVariableChanged(InjectionTypeAndIndexAndSubInjectionModel oldValue)
        {
            Model.UpdateAtVariableAndResponseInjectionChanged();
            // Runs before redraws are suppressed, so it still draws with the old grouping.
            CurveAnalysisModeChanged();
            PlotGroupingViewModel.Refresh();
            // Suppresses the redraws that grouping, selection, boundaries and ranking would
            // trigger one by one; the chart and thumbnails are drawn once after the flag is set
            // again.
            _updateChart = false;
            Model.SelectedCurvesChanged();
            UpdateAfterGroupingChange();
            ReportPointAdjustmentsViewModel.UpdateAllProperties();
            BoundariesSettingsViewModel.RecalculationNeeded();
            BoundariesSettingsViewModel.UpdateBoundaryViewModelForScreen(false);
            RankingModeChangedHandler();
            SelectFirstGroupIfAny();
            _updateChart = true;
            UpdateChart();
            UpdateThumbnails();
            UpdateAfterReportPointsChanged(AddColumnsStatus.AddColumnsToTable);
            DashboardTableViewModel.UpdateAfterSelectedVariableChanged();
        }

        public void SelectedGroupsChanged()
        {
            DashboardPlotChartViewModel.UpdateCurveAnalysisFitMessageText();
        }


        /// <summary>
        /// New groups invalidate the boundaries, so the mode is reset to None after the first group
        /// is selected.
        /// </summary>
        private void UpdateAfterGroupingChange()
        {
            DashboardThumbnailsViewModel.GroupingChanged();
            SelectFirstGroupIfAny();
            BoundariesSettingsViewModel.BoundariesMode = BoundariesMode.None;
        }

        /// <summary>
        /// When no group could be selected, the selected items are refreshed so that the chart and
        /// table show the empty selection.
        /// </summary>
        private void SelectFirstGroupIfAny()
        {
            DashboardThumbnailsViewModel.SelectFirstGroupIfAny();
            Model.UpdateChartCurvesFromGroups();

            if (!DashboardThumbnailsViewModel.IsAnyGroupSelected)
            {
                UpdateSelectedItems();
            }
        }

        public void ShowDialog(object viewModel)
        {
            // A null DialogContent, as set by HideDialog, means no dialog is shown.
            DialogContent = viewModel;
        }

        public void HideDialog()
        {
            DialogContent = null;
        }

        /// <summary>
        /// The boundaries settings view model is told that its table is visible so that it can
        /// track that state.
        /// </summary>
        public void ShowTable(object boundariesViewModel)
        {
            DashboardTableViewModel.ShowTable(boundariesViewModel);
            BoundariesSettingsViewModel.BoundaryTableShown = true;
        }

        public void HideTable()
        {
            DashboardTableViewModel.HideTable();
            BoundariesSettingsViewModel.BoundaryTableShown = false;
        }

        /// <summary>
        /// Stores the flag in the model first, because each pane reads it from there when it
        /// refreshes.
        /// </summary>
        public void ExcludedDataVisible(bool value)
        {
            Model.IsExcludedDataShown = value;
            DashboardTableViewModel.ExcludeDataUpdated();
            DashboardPlotChartViewModel.ExcludeDataUpdated();
            DashboardSensorgramChartViewModel.ExcludeDataUpdated();
            DashboardThumbnailsViewModel.UpdateMarkers(true);
        }

        public void CurveMarkersVisible(bool value)
        {
            Model.IsCurveMarkersShown = value;
            DashboardPlotChartViewModel.CurveMarkersUpdated();
            DashboardTableViewModel.CurveMarkersUpdated();
            DashboardSensorgramChartViewModel.CurveMarkersUpdated();
            DashboardThumbnailsViewModel.UpdateMarkers(false);
        }

        public void DataLabelSelectionChanged()
        {
            UpdateChart();
        }

        /// <summary>
        /// The table columns changed, for instance when a formula column is added. Each axis may
        /// take the new formula source and falls back to its first column if its selection became
        /// invalid. Only when a source was added does the left-axis style update run, with no extra
        /// table columns.
        /// </summary>
        public void ColumnsChanged(ICurvePointSource formulaPointSourceAdded)
        {
            UpdateAfterNormalizationChanged();
            AxisSettingsViewModel.UpdateColumnChoices(DashboardTableViewModel.PlotTableViewModel);

            SetSelectedColumnIfFormulaPointSourceChanged(formulaPointSourceAdded, AxisSettingsViewModel.LeftAxisViewModel);
            SetSelectedColumnIfFormulaPointSourceChanged(formulaPointSourceAdded, AxisSettingsViewModel.RightAxisViewModel);
            SetSelectedColumnIfFormulaPointSourceChanged(formulaPointSourceAdded, AxisSettingsViewModel.BottomAxisViewModel);

            if (formulaPointSourceAdded != null)
            {
                UpdateAfterAxisSettingsChanged(new List<ICurvePointSource>(), true);
            }

            DashboardPlotChartViewModel.TableColumnsChanged();
        }

        /// <summary>
        /// The new formula source replaces an axis selection only if the axis does not use a table
        /// column or its column is no longer valid, and only if the source depends on neither
        /// boundaries nor curve analysis. Every axis is then forced to a valid column.
        /// </summary>
        private void SetSelectedColumnIfFormulaPointSourceChanged(ICurvePointSource formulaPointSourceAdded, AxisViewModel axisSettingViewModel)
        {
            if (formulaPointSourceAdded != null)
            {
                if (axisSettingViewModel.AxisSource != AxisSource.TableColumn || !axisSettingViewModel.ValidSelectedColumn)
                {
                    if (!DashboardTableViewModel.PlotTableParentViewModel.PlotTableViewModel.IsDependentOnBoundary(formulaPointSourceAdded)
                        && !DashboardTableViewModel.PlotTableParentViewModel.PlotTableViewModel.IsDependentOnCurveAnalysis(formulaPointSourceAdded))
                    {
                        axisSettingViewModel.SetSelectedColumnWithoutUpdate(formulaPointSourceAdded);
                    }
                }
            }

            axisSettingViewModel.SetFirstColumnAsSelectedIfInvalid();
        }

        /// <summary>
        /// Regroups only when the filtered curves differ from the grouped curves. SequenceEqual is
        /// order-sensitive, so filtered [A, B] against grouped [B, A] also counts as a change.
        /// </summary>
        public void Update()
        {
            var filteredCurves = Model.CurveFilterModel.FilteredCurves.ToList();
            if (!filteredCurves.SequenceEqual(Model.GroupingModel.Curves.ToList()))
            {
                Model.GroupingModel.SetCurves(filteredCurves);
                Model.BoundariesSettings.SetGroups(Model.GroupingModel.PlotCurveGroups, false);
                ReportPointAdjustmentsViewModel.UpdateAllProperties();
                BoundariesSettingsViewModel.RecalculationNeeded();
                BoundariesSettingsViewModel.UpdateBoundaryViewModelForScreen(false);
                RankingModeChangedHandler();
            }

            UpdateReferenceLinesAndColumns();
            ColorByViewModel.Update();
            AxisSettingsViewModel.UpdateColumnChoices(DashboardTableViewModel.PlotTableViewModel);
            AxisSettingsViewModel.ReportPointAdjustmentChanged();
            UpdateChart();
            UpdateThumbnails();
            DashboardSensorgramChartViewModel.UpdateChart();
            ReportPointAdjustmentsViewModel.UpdateAfterExternalChanges();
        }

        /// <summary>
        /// Removes exactly the handlers added in ListenToMarkers and disposes the children once.
        /// base.Dispose is called on every call, even when this object was already disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    Model.ChartMarkerAssignmentModel.MarkersUpdated -= MarkersUpdated;
                    Model.ChartMarkerAssignmentModel.ExcludeUpdated -= ChartExcludeUpdated;
                    Model.TableMarkerAssignmentModel.MarkersUpdated -= MarkersUpdated;
                    Model.TableMarkerAssignmentModel.ExcludeUpdated -= ChartExcludeUpdated;
                    Model.SensorgramChartMarkerAssignmentModel.MarkersUpdated -= MarkersUpdated;
                    Model.SensorgramChartMarkerAssignmentModel.ExcludeUpdated -= SensorgramExcludeUpdated;
                    Model.ReportPointAdjustmentModel.BlankSubtractionModel.CurveMarkerAssignment.MarkersUpdated -=
                        MarkersUpdated;
                    Model.ReportPointAdjustmentModel.BlankSubtractionModel.CurveMarkerAssignment.ExcludeUpdated -=
                        ChartExcludeUpdated;
                    Model.ReportPointAdjustmentModel.AdjustmentForControlModel.CurveMarkerAssignment.MarkersUpdated -=
                        MarkersUpdated;
                    Model.ReportPointAdjustmentModel.AdjustmentForControlModel.CurveMarkerAssignment.ExcludeUpdated -=
                        ChartExcludeUpdated;

                    FilterViewModel.Dispose();
                    DashboardThumbnailsViewModel?.Dispose();
                    DashboardPlotChartViewModel?.Dispose();
                    DashboardTableViewModel?.Dispose();
                    _chartBoundaryLines?.Dispose();
                    _curveAnalysisBoundaryLines?.Dispose();
                    DashboardSensorgramChartViewModel?.Dispose();
                    MachineLearningViewModel.DashboardClassificationViewModel?.Dispose();
                    BoundariesSettingsViewModel?.Dispose();
                    CurveAnalysisSettingsViewModel?.Dispose();
                    ReportPointAdjustmentsViewModel?.Dispose();
                    InjectionsViewModel?.Dispose();
                }
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// With curve analysis active, thumbnails take the table's selected parents; otherwise the
        /// boundary view model refreshes its image data and the thumbnails redraw its reference
        /// lines.
        /// </summary>
        public void Reset()
        {
            AxisSettingsViewModel.UpdateModelForAxisSettings();
            DashboardTableViewModel.Reset();
            DashboardThumbnailsViewModel.PopulateThumbnailsDoNotUpdateSelection();

            if (Model.IsCurveAnalysisActive)
            {
                DashboardThumbnailsViewModel.UpdateReferenceLinesAndCalculatedCurves(DashboardTableViewModel.SelectedBoundaryParent, DashboardTableViewModel.SelectedCurveParent);
            }
            else
            {
                BoundariesSettingsViewModel.UpdateBoundaryViewModelForImage();
                UpdateAfterRefLineResponseChanged(BoundariesSettingsViewModel);
            }
        }

        /// <summary>
        /// Does nothing while the axis settings disallow updates. A left-axis change first copies
        /// the assigned adjustment type into the shared display names, then reruns grouping in
        /// channel-by-channel mode or curve analysis otherwise. The table gets the current report
        /// point sources only for AddColumnsToTable; otherwise it gets an empty list.
        /// </summary>
        public void OnAxisSettingsChanged(bool isLeftAxisChanging, AddColumnsStatus addColumnsToTable)
        {
            if (!AxisSettingsViewModel.AllowAxisUpdates)
            {
                return;
            }

            if (isLeftAxisChanging)
            {
                _displayNames.AdjustmentResponseType = Model.ReportPointAdjustmentModel.AssignedAdjustmentResponseType;

                if (Model.IsChannelByChannel)
                {
                    GroupingChanged();
                }
                else
                {
                    CurveAnalysisModeChanged();
                }
            }

            var usedSources = addColumnsToTable == AddColumnsStatus.AddColumnsToTable
                ? AxisSettingsViewModel.CurrentReportPointSources()
                : new List<ICurvePointSource>();
            UpdateAfterAxisSettingsChanged(usedSources, isLeftAxisChanging);
        }

        /// <summary>
        /// Left-axis changes also refresh the curve-analysis views, the boundary column and the
        /// sensorgram chart; every change ends with the chart, thumbnail, reference-line and
        /// colour-by refresh.
        /// </summary>
        public void UpdateAfterAxisSettingsChanged(List<ICurvePointSource> usedSources, bool isLeftAxisChanging)
        {
            DashboardTableViewModel.UpdateAfterAxisSettingsChanged(usedSources);

            if (isLeftAxisChanging)
            {
                UpdateAfterCurveAnalysisModeChanged();
                BoundariesSettingsViewModel.ColumnChanged();
                DashboardSensorgramChartViewModel.UpdateAfterAxisSettingsChanged();
            }

            UpdateChartThumbnailsReferenceLineAndColorBy();
        }

        /// <summary>
        /// Response types are recomputed before the axes and the table react, because the axes
        /// choose among them.
        /// </summary>
        public void UpdateAfterReportPointsChanged(AddColumnsStatus addColumnsStatus)
        {
            Model.UpdateAvilableResponseTypes();
            AxisSettingsViewModel.ReportPointAdjustmentChanged();
            DashboardTableViewModel.UpdateAfterReportPointsChanged();
            ReportPointAdjustmentsViewModel.UpdateTitle();
            AxisSettingsViewModel.ReportPointsChanged();
            OnAxisSettingsChanged(false, addColumnsStatus);
        }

        /// <summary>
        /// The table adds the current report point sources before the plot chart draws the right
        /// axis column.
        /// </summary>
        public void RightAxisChanged()
        {
            DashboardTableViewModel.RightAxisChanged(AxisSettingsViewModel.CurrentReportPointSources());
            UpdateChartThumbnailsReferenceLineAndColorBy();
            DashboardPlotChartViewModel.RightAxisChanged(AxisSettingsViewModel.PlotRightYaxisColumn);
        }

        /// <summary>
        /// The curve-analysis and machine-learning settings need their feature to be available as
        /// well; the other items follow the axis setting visibility alone.
        /// </summary>
        public void AllAxisSettingsVisibleChanged()
        {
            CurveAnalysisSettingsViewModel.IsVisible = AxisSettingsViewModel.AllAxisSettingsVisible && Model.PlotFeatureAvailability.IsCurveAnalysisFeatureAvailable;
            ReportPointAdjustmentsViewModel.IsVisible = AxisSettingsViewModel.AllAxisSettingsVisible;
            BoundariesSettingsViewModel.IsVisible = AxisSettingsViewModel.AllAxisSettingsVisible;
            MachineLearningViewModel.MachineLearningSettingsViewModel.IsVisible = AxisSettingsViewModel.AllAxisSettingsVisible && Model.PlotFeatureAvailability.IsMachineLearningPredictionFeatureAvailable;
        }

        /// <summary>
        /// Chart and thumbnail redraws depend on _updateChart, but reference lines and colour-by
        /// are refreshed even while redraws are suppressed.
        /// </summary>
        internal void UpdateChartThumbnailsReferenceLineAndColorBy()
        {
            if (_updateChart)
            {
                UpdateChart();
                UpdateThumbnails();
            }

            UpdateReferenceLinesAndColumns();
            ColorByViewModel.Update();
        }

        public void SelectedResponseTypeChanged()
        {
            BoundariesSettingsViewModel.BoundariesMode = BoundariesMode.None;
            ReportPointAdjustmentsViewModel.UpdateTitle();
        }

        /// <summary>
        /// Ignored while axis updates are disallowed or in channel-by-channel mode.
        /// </summary>
        public void SelectedReportPointChanged()
        {
            if (!AxisSettingsViewModel.AllowAxisUpdates || Model.IsChannelByChannel)
            {
                return;
            }

            Model.UpdateAvailableResponseTypesForAllAxis();
            ReportPointAdjustmentsViewModel.UpdateAndRaiseAllLocalEvents();
        }

        public void LeftAxisSelectedColumnChanged()
        {
            BoundariesSettingsViewModel.BoundariesMode = BoundariesMode.None;
        }

        public void BottomAxisSelectedColumnChanged()
        {
            CurveAnalysisModeChanged();
        }

        public void SelectedColorByChoiceChanged()
        {
            UpdateChartColors();
            _chartCalculatedCurves?.UpdateCurves(ColorByViewModel.GetColorForAllCurvesOrBlackNoMatch);
            DashboardThumbnailsViewModel.SelectedColorByChoiceChanged(DashboardTableViewModel.SelectedCurveParent);
        }

        /// <summary>
        /// Passes true so that the boundaries table may become visible for the new ranking mode.
        /// </summary>
        public void RankingModeChangedHandler()
        {
            UpdateAfterBoundaryOrCurveAnalysisChanged(true);
            MachineLearningViewModel.MachineLearningSettingsViewModel.UpdateProperties();
        }

        public void UpdateAfterRefLineResponseChanged(IBoundaryLineViewModel boundaryViewModel)
        {
            DashboardThumbnailsViewModel.UpdateAfterRefLineResponseChanged(boundaryViewModel);
        }

        public void LogscaleChanged()
        {
            DashboardThumbnailsViewModel.RescaleThumbnails();
        }

        /// <summary>
        /// A change from the settings also moves the chart boundary lines, while a change dragged
        /// on a reference line only updates the thumbnails and the model data.
        /// </summary>
        public void BoundaryChanged()
        {
            _chartBoundaryLines?.UpdateLines();
            DashboardThumbnailsViewModel.UpdateReferenceLinesInThumbnails(BoundariesSettingsViewModel);
            UpdateBoundariesModelData();
        }

        public void BoundaryChangedFromReferenceLine()
        {
            DashboardThumbnailsViewModel.UpdateReferenceLinesInThumbnails(BoundariesSettingsViewModel);
            UpdateBoundariesModelData();
        }

        public void BoundaryUpdated()
        {
            UpdateBoundariesModelData();
            DashboardThumbnailsViewModel.UpdateReferenceLinesInThumbnails(BoundariesSettingsViewModel);
            _chartBoundaryLines?.UpdateLines();
        }

        public void BindingLevelUpdated()
        {
            UpdateChartColors();
            DashboardTableViewModel.BoundaryBindingLevelUpdated();
        }

        /// <summary>
        /// While a boundaries mode is active, chart colours are refreshed but only the selected
        /// thumbnails are recoloured.
        /// </summary>
        private void UpdateBoundariesModelData()
        {
            DashboardTableViewModel.UpdateBoundariesModelData();

            if (BoundariesSettingsViewModel != null && Model.BoundariesSettings.BoundariesMode != BoundariesMode.None)
            {
                UpdateChartColors(false);
            }

            MachineLearningViewModel.MachineLearningSettingsViewModel.UpdateProperties();
        }

        /// <summary>
        /// Does nothing when there are no groups. Plot chart and thumbnail colours need
        /// CanUpdateChart; updateAllThumbnails chooses between all thumbnails and the selected
        /// ones. Sensorgram colours are refreshed whenever at least one group exists.
        /// </summary>
        internal void UpdateChartColors(bool updateAllThumbnails = true)
        {
            if (!Model.GroupingModel.PlotCurveGroups.Any())
            {
                return;
            }

            if (CanUpdateChart())
            {
                DashboardPlotChartViewModel.UpdateChartColors();

                if (updateAllThumbnails)
                {
                    if (_updateChart)
                    {
                        DashboardThumbnailsViewModel.UpdateThumbnailColors();
                    }
                }
                else
                {
                    if (_updateChart)
                    {
                        DashboardThumbnailsViewModel.UpdateSelectedThumbnailColors();
                    }
                }
            }

            DashboardSensorgramChartViewModel.UpdateChartColors();
        }

        public void UpdateSelectedItems()
        {
            UpdateChartCurves();
            DashboardPlotChartViewModel.UpdateSelectedItems();
            DashboardTableViewModel.UpdateSelectedItems();
        }

        public void UpdateChartCurves()
        {
            Model.UpdateChartCurvesFromGroups();
            UpdateChart();
            UpdateReferenceLinesAndColumns();
        }

        /// <summary>
        /// The table's current x column is synced to the bottom axis before the plot chart redraws,
        /// so the plotted x values match the axis.
        /// </summary>
        internal void UpdateChart()
        {
            if (!_updateChart)
            {
                return;
            }

            DashboardTableViewModel.UpdateCurrentXColumn(AxisSettingsViewModel.BottomAxisViewModel);
            DashboardPlotChartViewModel.UpdateChart();
        }

        internal void UpdateReferenceLinesAndColumns()
        {
            DashboardSensorgramChartViewModel.UpdateReferenceLinesAndColumns();
            UpdateChartBoundariesAndCalculatedCurves();
            UpdateThumbnailBoundariesAndCalculatedCurves();
        }

        private void UpdateChartBoundariesAndCalculatedCurves()
        {
            _chartBoundaryLines?.UpdateLines();
            _curveAnalysisBoundaryLines?.UpdateLines();
            _chartCalculatedCurves?.UpdateCurves(ColorByViewModel.GetColorForAllCurvesOrBlackNoMatch);
        }

        public void UpdateThumbnails()
        {
            if (_updateChart)
            {
                DashboardThumbnailsViewModel.UpdateThumbnails();
            }
        }

        /// <summary>
        /// Without a boundaries mode, the thumbnails take the table's selected boundary parent;
        /// otherwise they take the boundaries settings view model.
        /// </summary>
        internal void UpdateThumbnailBoundariesAndCalculatedCurves()
        {
            if (Model.BoundariesSettings.BoundariesMode == BoundariesMode.None)
            {
                DashboardThumbnailsViewModel.UpdateThumbnailBoundariesAndCalculatedCurves(DashboardTableViewModel.SelectedCurveParent, DashboardTableViewModel.SelectedBoundaryParent);
            }
            else
            {
                DashboardThumbnailsViewModel.UpdateThumbnailBoundariesAndCalculatedCurves(DashboardTableViewModel.SelectedCurveParent, BoundariesSettingsViewModel);
            }
        }

        /// <summary>
        /// Colour-by follows the model's choice when curve analysis is active, and the boundaries'
        /// preferred selection otherwise. The panes, overlays, thumbnails and chart then refresh in
        /// order. The curve-analysis overlays are rebuilt at the very end, so the overlay updates
        /// earlier in this method act on the previous instances.
        /// </summary>
        public void UpdateAfterBoundaryOrCurveAnalysisChanged(bool allowBoundariesTableToBeVisible)
        {
            if (Model.CurveAnalysisSettingsModel.CurveAnalysisMode != CurveAnalysisMode.None)
            {
                ColorByViewModel.UpdateFromModel();
            }
            else
            {
                ColorByViewModel.Update(Model.BoundariesSettings.PreferredColorBySelection());
            }

            BoundariesSettingsViewModel.UpdateAfterBoundaryOrCurveAnalysisModeChanged(allowBoundariesTableToBeVisible);
            UpdateAfterCurveAnalysisModeChanged();
            DashboardTableViewModel.UpdateAfterBoundaryOrCurveAnalysisModeChanged();
            DashboardSensorgramChartViewModel.UpdateAfterBoundaryOrCurveAnalysisModeChanged();
            UpdateChartBoundariesAndCalculatedCurves();
            UpdateThumbnailBoundariesAndCalculatedCurves();
            DashboardPlotChartViewModel.UpdateAfterBoundaryOrCurveAnalysisModeChanged();
            UpdateThumbnails();
            DashboardThumbnailsViewModel.RescaleThumbnails();
            UpdateChart();
            UpdateAfterCurveAnalysisModeChanged();
            CurveAnalysisSettingsViewModel.UpdateAfterCurveAnalysisModeChanged();
            UpdateBoundariesAndCalculatedCurvesForCurveAnalysis();
        }

        /// <summary>
        /// Report-point axes need a selected report point. A left axis that is not a report point
        /// allows drawing unless the bottom axis is a report point with none selected. A
        /// report-point left axis needs its own selection, and the bottom one too when that is also
        /// a report point. For example, a left report point axis with no selection gives false, and
        /// a left table column with a selected bottom report point gives true.
        /// </summary>
        internal bool CanUpdateChart()
        {
            if (!_updateChart)
            {
                return false;
            }

            var lco = Model.LeftAxis.AxisSource == AxisSource.ReportPoint;
            var bao = Model.BottomAxis.AxisSource == AxisSource.ReportPoint;
            var lrps = lco && Model.LeftAxis.SelectedReportPoint != null;
            var brps = bao && Model.BottomAxis.SelectedReportPoint != null;

            if (!lco)
            {
                return !bao || brps;
            }

            if (bao)
            {
                return lrps && brps;
            }

            return lrps;
        }

        public void SelectedItemsChanged()
        {
            UpdateSelectedItems();
            BoundariesSettingsViewModel?.GroupSelectionChanged();
        }

        public IImageViewModel CreateLegend()
        {
            return DashboardPlotChartViewModel.CreateLegend();
        }

        public void UpdateAfterClassificationsOrAnnotationChange()
        {
            DashboardTableViewModel.PlotTableViewModel.UpdateAfterClassificationsChange();
            UpdateChartColors();
            MachineLearningViewModel.UpdateAfterClassificationsChange();
            ColorByViewModel.Update();
        }

        public void MachineLearningChanged(IMachineLearningChanges changes)
        {
            DashboardTableViewModel.PlotTableViewModel.UpdateAfterClassificationsChange();
            MachineLearningViewModel.DashboardClassificationViewModel.UpdateAfterSelectionChanged();
            UpdateChartColors();
            ColorByViewModel.Update();
        }

        /// <summary>
        /// Turning machine learning on resets an active curve analysis and channel-by-channel
        /// grouping, each followed by its refresh. The classification pane's visibility then
        /// follows the setting, if that pane exists.
        /// </summary>
        public void UseMachineLearningChanged()
        {
            if (Model.MachineLearningModel.MachineLearningSettingsModel.UseMachineLearning)
            {
                if (Model.CurveAnalysisSettingsModel.IsCurveAnalysisActive)
                {
                    Model.ResetCurveAnalysisMode();
                    CurveAnalysisModeChanged();
                }

                if (Model.IsChannelByChannel)
                {
                    Model.ResetChannelByChannel();
                    UpdateAfterGroupingChange();
                }
            }

            ColorByViewModel.Update();
            if (_classificationDashboardElementViewModel != null)
            {
                _classificationDashboardElementViewModel.IsVisible = Model.MachineLearningModel.MachineLearningSettingsModel
                    .UseMachineLearning;
            }
        }

        /// <summary>
        /// Can only hide the classification pane; showing it again is left to
        /// UseMachineLearningChanged.
        /// </summary>
        private void UpdateMachineLearningInfo()
        {
            MachineLearningViewModel.MachineLearningSettingsViewModel.UpdateProperties();
            if (_classificationDashboardElementViewModel != null && !Model.MachineLearningModel.MachineLearningSettingsModel.UseMachineLearning)
            {
                _classificationDashboardElementViewModel.IsVisible = false;
            }
        }

        /// <summary>
        /// Does nothing unless machine learning is in use; a failed or partial prediction is logged
        /// rather than thrown.
        /// </summary>
        public override async Task ApplyEvaluationMethod(IEvaluationTemplateLogger evaluationTemplateLogger)
        {
            if (!Model.MachineLearningModel.MachineLearningSettingsModel.UseMachineLearning)
            {
                return;
            }

            if (!await MachineLearningViewModel.MachineLearningViewModel.Predict())
            {
                evaluationTemplateLogger.Add(EvaluationTemplateMessageType.PredictionNotPerformedForAll);
            }
        }


        /// <summary>
        /// The model decides from the boundaries mode, the left axis response type and the assigned
        /// adjustment type.
        /// </summary>
        public bool MachineLearningAllowed => Model.MachineLearningModel.IsMachineLearningAllowed(Model.BoundariesSettings.BoundariesMode, Model.LeftAxis.SelectedResponseType, Model.ReportPointAdjustmentModel.AssignedAdjustmentResponseType);
        public string MachineLearningDisallowedTooltip => MachineLearningAllowed ? string.Empty : NeededBoundariesForMachineLearning();

        private string NeededBoundariesForMachineLearning()
        {
            return "To enable prediction: Relative or adjusted relative response and a boundary has to be selected (except " + PlotGroupTemplateViewModel.ToDisplayName(BoundariesMode.None)
                   + " or " + PlotGroupTemplateViewModel.ToDisplayName(BoundariesMode.Ranking) + ")";
        }

        /// <summary>
        /// Every pane shows the item name in its window title, so all four are updated.
        /// </summary>
        private void ModelNameChanged(object sender, EventArgs args)
        {
            DashboardPlotChartViewModel.UpdateWindowTitle(Model.Name);
            DashboardSensorgramChartViewModel.UpdateWindowTitle(Model.Name);
            DashboardTableViewModel.UpdateWindowTitle(Model.Name);
            DashboardThumbnailsViewModel.UpdateWindowTitle(Model.Name);
        }
    }
}
