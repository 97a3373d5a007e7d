/*
 * Presents one concentration evaluation item by building, over a single shared ConcentrationModel,
 * the filter, grouping, calibration-settings and injection panels plus five dashboard element view
 * models (plots, sensorgrams, thumbnails, parameters and table). The view model passes itself as
 * the callback target to those children, so selection, grouping, report point, exclude and marker
 * notifications all return here. From here each notification is fanned out in a fixed order: the
 * model is updated first, then the affected dashboard views, then the groups. Display flags such
 * as showing excluded data or curve markers live in Model.GuiState, which all views read. Whether
 * analysable data exists is always recomputed from whether the rebuilt dashboard table has any
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Common.Resources.Components.DashboardView;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.GuiState;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    /// <summary>
    /// Implements several callback interfaces so the child view models created in the constructor
    /// can report thumbnail selection, marker, grouping and calibration changes back through this
    /// instance.
    /// </summary>
    public class ConcentrationViewModel : EvaluationItemViewModel, IThumbnailSelectionCallback, IShowHideMarkersCallback, IMarkersGuiState, IMarkersUpdatedCallback,
        IConcentrationGroupingViewModelCallback, ICalibrationSettingsViewModelCallback
    {
        /// <summary>
        /// Guards Dispose so child view models are disposed at most once, even when Dispose is
        /// called repeatedly.
        /// </summary>
        private bool _disposed;

        public ConcentrationModel Model { get; }

        /// <summary>
        /// Read-only view of the shared GUI state; it changes only through CurveMarkersVisible.
        /// </summary>
        public bool IsCurveMarkersShown => Model.GuiState.IsCurveMarkersShown;

        public CurveFilterViewModel FilterViewModel { get; private set; }

        /// <summary>
        /// Calibration trends are offered only while grouping is Serial; every other grouping mode
        /// reports false.
        /// </summary>
        public bool IsCalibrationTrendsAvailable => ConcentrationGroupingViewModel.GroupingMode == ConcentrationGroupingMode.Serial;

        public ConcentrationGroupingViewModel ConcentrationGroupingViewModel { get; }

        public CalibrationSettingsViewModel CalibrationSettingsViewModel { get; }

        public InjectionsViewModel InjectionsViewModel { get; }

        public DashboardThumbnailsViewModel DashboardThumbnailsViewModel { get; set; }

        public DashboardPlotsViewModel DashboardPlotsViewModel { get; set; }

        public DashboardSensorgramsViewModel DashboardSensorgramsViewModel { get; set; }

        public DashboardParametersViewModel DashboardParametersViewModel { get; set; }

        public DashboardTableViewModel DashboardTableViewModel { get; set; }

        /// <summary>
        /// This member and the other thumbnail-derived members below read
        /// DashboardThumbnailsViewModel, which stays unset until the constructor has created the
        /// dashboard view models.
        /// </summary>
        public override ThumbnailListViewModel ThumbnailListViewModel => DashboardThumbnailsViewModel.ThumbnailListViewModel;

        public string GroupingModeText => ConcentrationGroupingViewModel.GroupingModeText;

        public int GroupCount => DashboardThumbnailsViewModel.GroupCount;

        public ConcentrationColorMap ColorMap { get; } = new ConcentrationColorMap();

        public override bool IsThumbnailsVisible => DashboardThumbnailsViewModel.IsVisible;

        /// <summary>
        /// Gives the more specific message when the runs disagree on concentration unit, and
        /// otherwise the generic one.
        /// </summary>
        public override string NoAnalysableDataAvailableText
        {
            get
            {
                if (!Model.IsConcentrationUnitSameForAllCurves)
                    return "No calibration curves could be established since at least two runs have different concentration units";
                return "No calibration curves could be established";
            }
        }

        /// <summary>
        /// Null when no report point is selected, and it is passed on to the plots in that state.
        /// </summary>
        private string SelectedReportPointName => CalibrationSettingsViewModel.SelectedReportPoint?.Name;

        /// <summary>
        /// The order of construction matters: the dashboard element view models must exist before
        /// CreateDashboardViewModel and before the table rows are read to decide
        /// IsAnalysableDataAvailable.
        /// </summary>
        public ConcentrationViewModel(ConcentrationModel concentrationModel, IDialogService dialogService, IHelpManager help) 
            : base(concentrationModel)
        {
            Model = concentrationModel;
            FilterViewModel = new CurveFilterViewModel(Model.CurveFilterModel, this, concentrationModel.GxPFeature);
            ConcentrationGroupingViewModel = new ConcentrationGroupingViewModel(Model, this);
            CalibrationSettingsViewModel = new CalibrationSettingsViewModel(Model, this);
            
            // With no help manager supplied, the dashboard factory receives null instead of a
            // topic-specific HelpManager.
            var helpManager = help != null ? new HelpManager(help.HelpFile, "GUID-6B218E49-A5E4-4D8D-A6E5-89D27977F23A.html") : null;
            var columnsFactory = new ColumnsFactory(Model.TableModel.CurvePointSourceEntityMapper);

            // Must run before CreateDashboardViewModel, because the
            // CreateDashboardElementViewModel override resolves identifiers to the properties
            // assigned here.
            CreateAndRegisterDashboardViewModels(dialogService, helpManager, columnsFactory);

            InjectionsViewModel = new InjectionsViewModel(Model.AvailableVariableInjections, null, Model.VariableAndResponseInjections, "", this, ModelBase.GxPFeature);
            CreateDashboardViewModel(Model, true, dialogService);
            List<ISettingsPanelItemViewModel> injectionSettings =
                new List<ISettingsPanelItemViewModel>
                    { ConcentrationGroupingViewModel, InjectionsViewModel, CalibrationSettingsViewModel };
            // The settings panel receives this initial availability, and UpdateGroups recomputes
            // it later in the same way.
            IsAnalysableDataAvailable = DashboardTableViewModel.Table.Rows.Any();
            EvalItemSettingsPanelViewModel = new EvalItemSettingsPanelViewModel(FilterViewModel, DashboardViewModel, injectionSettings, Model.GuiState, IsAnalysableDataAvailable);
        }

        /// <summary>
        /// Creates the five dashboard view models from one factory that shares the model, the color
        /// map and this instance as callback, then hooks up item-name changes.
        /// </summary>
        private void CreateAndRegisterDashboardViewModels(IDialogService dialogService, IHelpManager helpManager,
            ColumnsFactory columnsFactory)
        {
            var dashboardViewModelFactory = new DashboardViewModelFactory(Model, ColorMap, this, this, dialogService, helpManager, columnsFactory);
            var logScaleSynchronizer = new LogScaleSynchronizer(Model, this);

            // The callback lambda reads the DashboardPlotsViewModel property when it runs, not
            // when it is created, so it refers to the instance assigned by this statement.
            DashboardPlotsViewModel = dashboardViewModelFactory.CreateDashboardPlotsViewModel(logScaleSynchronizer,
                new DataLabelSelectedCallback(() =>
                {
                    DashboardPlotsViewModel.UpdateCharts(SelectedReportPointName, CalibrationSettingsViewModel.MeasuredValueType);
                }));
            DashboardSensorgramsViewModel = dashboardViewModelFactory.CreateDashboardSensorgramsViewModel();
            DashboardThumbnailsViewModel = dashboardViewModelFactory.CreateDashboardThumbnailsViewModel(this);
            DashboardParametersViewModel = dashboardViewModelFactory.CreateDashboardParametersViewModel();
            DataLabelUpdater dataLabelUpdater = new DataLabelUpdater(this);
            DashboardTableViewModel = dashboardViewModelFactory.CreateDashboardTableViewModel(dataLabelUpdater);
            // Registered only after all five view models exist, because the handler updates the
            // window title of each one.
            RegisterEvalItemNameChangedHandler();
        }

        /// <summary>
        /// Called through the base class while the dashboard is built; the extra delegate raises
        /// IsThumbnailsVisible so the view can react to the thumbnails element being shown or
        /// hidden.
        /// </summary>
        protected override DashboardElementViewModel CreateDashboardElementViewModel(
            string dashboardElementIdentifier)
        {
            return DashboardViewModelFactory.CreateDashboardElementViewModel(
                DashboardViewModelFrom(dashboardElementIdentifier),
                () => { RaisePropertyChanged(() => IsThumbnailsVisible); });
        }

        private void RegisterEvalItemNameChangedHandler()
        {
            Model.ItemNameChanged += EvalItemNameChangedHandler();
        }

        private void UnRegisterEvalItemNameChangedHandler()
        {
            Model.ItemNameChanged -= EvalItemNameChangedHandler();
        }

        /// <summary>
        /// Produces a lambda that pushes the current Model.Name into the window title of each
        /// dashboard element.
        /// </summary>
        private EventHandler EvalItemNameChangedHandler()
        {
            return (sender, args) =>
            {
                DashboardThumbnailsViewModel.UpdateWindowTitle(Model.Name);
                DashboardParametersViewModel.UpdateWindowTitle(Model.Name);
                DashboardTableViewModel.UpdateWindowTitle(Model.Name);
                DashboardPlotsViewModel.UpdateWindowTitle(Model.Name);
                DashboardSensorgramsViewModel.UpdateWindowTitle(Model.Name);
            };
        }

        /// <summary>
        /// Maps a GUI-state element identifier to the matching content view model; any identifier
        /// outside the five known ones throws ArgumentException.
        /// </summary>
        private DashboardElementContentViewModelBase DashboardViewModelFrom(string dashboardElementIdentifier)
        {
            if (dashboardElementIdentifier == ConcentrationGuiStateModel.PlotsDashboardElementId)
            {
                return DashboardPlotsViewModel;
            }

            if (dashboardElementIdentifier == ConcentrationGuiStateModel.SensorgramChartDashboardElementId)
            {
                return DashboardSensorgramsViewModel;
            }

            if (dashboardElementIdentifier == ConcentrationGuiStateModel.ThumbnailsDashboardElementId)
            {
                return DashboardThumbnailsViewModel;
            }

            if (dashboardElementIdentifier == ConcentrationGuiStateModel.ParametersTableDashboardElementId)
            {
                return DashboardParametersViewModel;
            }

            if (dashboardElementIdentifier == ConcentrationGuiStateModel.TableDashboardElementId)
            {
                return DashboardTableViewModel;
            }

            throw new ArgumentException("Unhandled dashboard element identifier.", nameof(dashboardElementIdentifier));
        }

        /// <summary>
        /// The charts are redrawn for the new thumbnail selection first, then the table is told
        /// about it; the table call is skipped while the table view model is null.
        /// </summary>
        public void SelectedThumbnailsChanged()
        {
            UpdateCharts();
            DashboardTableViewModel?.HandleSelectedItemsChanged();
        }

        /// <summary>
        /// Plots are redrawn for the selected report point and measured value type, then the
        /// sensorgrams, and Model.DoAfterDrawing runs only after both.
        /// </summary>
        private void UpdateCharts()
        {
            DashboardPlotsViewModel.UpdateCharts(SelectedReportPointName, CalibrationSettingsViewModel.MeasuredValueType);
            DashboardSensorgramsViewModel.UpdateCharts();
            Model.DoAfterDrawing();
        }

        /// <summary>
        /// Switches the plots between calibration and trend chart for the current grouping,
        /// regroups thumbnails and parameters, and rebuilds the table. Availability is then
        /// re-derived from the rebuilt rows, and NoAnalysableDataAvailableText is raised because
        /// its message may now apply.
        /// </summary>
        public void UpdateGroups()
        {
            DashboardPlotsViewModel.SwitchBetweenCalibrationAndTrendChart();
            DashboardThumbnailsViewModel.UpdateGroups();
            DashboardParametersViewModel.UpdateGroups();
            DashboardTableViewModel.UpdateTable();
            IsAnalysableDataAvailable = DashboardTableViewModel.Table.Rows.Any();
            RaisePropertyChanged(() => NoAnalysableDataAvailableText);
        }

        /// <summary>
        /// The model applies the filter first so that the calibration settings, the groups, the
        /// group count and the grouping count all see the filtered curves.
        /// </summary>
        public override void UpdateAfterFilterChanged()
        {
            Model.UpdateAfterFilterChanged();
            CalibrationSettingsViewModel.UpdateMajor();
            UpdateGroups();
            RaisePropertyChanged(() => GroupCount);
            ConcentrationGroupingViewModel.UpdateGroupingCount();
        }

        public override void UpdateAfterSelectedVariableChanged(InjectionTypeAndIndexAndSubInjectionModel oldValue)
        {
            Model.UpdateAfterSelectedVariableChanged(oldValue);
            UpdateGroups();
        }

        /// <summary>
        /// Clears the sensorgram curve selection before the exclude change is applied.
        /// </summary>
        public void ExcludeUpdatedFromSensorgrams(object sender, CurveMarkerUpdateEventArgs e)
        {
            Model.SensorgramCurves.DeselectAllCurves();
            ExcludeUpdated(e.ChangedCurves, e.Applied);
        }

        /// <summary>
        /// Clears the table curve selection before the exclude change is applied.
        /// </summary>
        public void ExcludeUpdatedFromPlotsOrTable(object sender, CurveMarkerUpdateEventArgs e)
        {
            Model.TableCurves.DeselectAllCurves();
            ExcludeUpdated(e.ChangedCurves, e.Applied);
        }

        /// <summary>
        /// When the exclude was not applied, only charts and thumbnails are refreshed. When it was,
        /// the model records the changed curves and each view refreshes its exclude state.
        /// Regrouping, including the busy cursor and the group-count updates, happens only if the
        /// model reports that the thumbnail groups had to change.
        /// </summary>
        private void ExcludeUpdated(IReadOnlyCollection<IKey> changedCurves, bool excludeApplied)
        {
            if (!excludeApplied)
            {
                UpdateMarkersAndExclude();
                return;
            }

            Model.ExcludeUpdated(changedCurves);
            DashboardPlotsViewModel.UpdateExcludeStates();
            DashboardSensorgramsViewModel.UpdateExcludeStates();
            DashboardTableViewModel.UpdateExcludeStates();
            DashboardParametersViewModel.ExcludeUpdated();
            UpdateMarkersAndExclude();
            if (!Model.UpdateThumbnailGroupsIfRequired())
                return;

            BusyMouseCursor.Show();
            UpdateGroups();
            RaisePropertyChanged(() => GroupCount);
            ConcentrationGroupingViewModel.UpdateGroupingCount();
        }

        public void MarkersUpdated(object sender, CurveMarkerUpdateEventArgs e)
        {
            MarkersUpdated();
        }

        /// <summary>
        /// Refreshes marker states in plots, sensorgrams and table, then redraws the charts and
        /// thumbnails.
        /// </summary>
        private void MarkersUpdated()
        {
            DashboardPlotsViewModel.UpdateMarkerStates();
            DashboardSensorgramsViewModel.UpdateMarkerStates();
            DashboardTableViewModel.UpdateMarkerStates();
            UpdateMarkersAndExclude();
        }

        public bool IsExcludedDataShown => Model.GuiState.IsExcludedDataShown;

        /// <summary>
        /// Stores the flag in the shared GUI state before the views refresh, since the views take
        /// visibility from that state.
        /// </summary>
        public void ExcludedDataVisible(bool value)
        {
            Model.GuiState.IsExcludedDataShown = value;
            UpdateExcludedDataVisibility();
        }

        private void UpdateExcludedDataVisibility()
        {
            DashboardPlotsViewModel.ExcludeDataUpdated();
            DashboardSensorgramsViewModel.ExcludeDataUpdated();
            DashboardTableViewModel.ExcludeDataUpdated();
            UpdateMarkersAndExclude();
        }

        /// <summary>
        /// Same pattern as ExcludedDataVisible: the GUI state is written first, then each view
        /// reacts to it.
        /// </summary>
        public void CurveMarkersVisible(bool value)
        {
            Model.GuiState.IsCurveMarkersShown = value;
            DashboardPlotsViewModel.CurveMarkersUpdated();
            DashboardSensorgramsViewModel.CurveMarkersUpdated();
            DashboardTableViewModel.CurveMarkersUpdated();
            UpdateMarkersAndExclude();
        }

        /// <summary>
        /// Shared tail of the marker and exclude paths: redraws the charts and regenerates the
        /// thumbnail contents.
        /// </summary>
        private void UpdateMarkersAndExclude()
        {
            UpdateCharts();
            DashboardThumbnailsViewModel.UpdateThumbnailContents();
        }

        /// <summary>
        /// Only the chart size is forwarded; the excluded-data flag and the group-number map are
        /// not used here.
        /// </summary>
        public override IImageViewModelCollection CreateImageViewModelCollection(ThumbnailChartSize chartSize, bool isExcludedDataShown,
            IDictionary<string, int> groupKeyToNumberMap)
        {
            return DashboardThumbnailsViewModel.CreateImageViewModelCollection(chartSize);
        }

        /// <summary>
        /// For excludes changed outside this item, the model result is updated first, then the
        /// changed curves are projected to keys and handled as an applied exclude. When excluded
        /// data is hidden, visibility is also refreshed so that the views drop the newly excluded
        /// data.
        /// </summary>
        public override void UpdateExcludeForExternalChanges(IReadOnlyList<ICurveModel> changedExcludeAndCurveMarkerCurves)
        {
            Model.UpdateResultForCurveExcludeChanges(changedExcludeAndCurveMarkerCurves);
            ExcludeUpdated(changedExcludeAndCurveMarkerCurves.Select(c => c.CurveKey).ToList(), true);
            if (!Model.GuiState.IsExcludedDataShown)
            {
                UpdateExcludedDataVisibility();
            }
        }

        /// <summary>
        /// Only the plots and the table keep marker lists that are rebuilt when marker definitions
        /// change.
        /// </summary>
        public override void UpdateMarkerDefinitionsForExternalChanges()
        {
            DashboardPlotsViewModel.RecreateMarkersList();
            DashboardTableViewModel.RecreateMarkersList();
        }

        public override void UpdateMarkersForExternalChanges(IReadOnlyList<ICurveModel> changedExcludeAndCurveMarkerCurves)
        {
            MarkersUpdated();
        }

        /// <summary>
        /// This hook and the three below for run properties, report points and variables all
        /// trigger the same full UpdateMajor refresh.
        /// </summary>
        public override void UpdatePendingMajorChangeItemSpecific()
        {
            UpdateMajor();
        }

        public override void UpdatePendingRunPropertiesEditsItemSpecific()
        {
            UpdateMajor();
        }

        public override void UpdatePendingReportPointEditsItemSpecific()
        {
            UpdateMajor();
        }

        public override void UpdatePendingVariableEditsItemSpecific()
        {
            UpdateMajor();
        }

        /// <summary>
        /// Full refresh: reloads the available injections, reruns the model's filter update,
        /// updates the calibration settings and the groups, raises GroupCount and rebuilds the
        /// table columns. Unlike UpdateAfterFilterChanged, it does not update the grouping count.
        /// </summary>
        private void UpdateMajor()
        {
            InjectionsViewModel.UpdateVariableAndResponseInjections(Model.AvailableVariableInjections, null);
            Model.UpdateAfterFilterChanged();
            CalibrationSettingsViewModel.UpdateMajor();
            UpdateGroups();
            RaisePropertyChanged(() => GroupCount);
            DashboardTableViewModel.UpdateColumns();
        }
        
        /// <summary>
        /// Children are disposed only for explicit disposal and only the first time, but the base
        /// Dispose is called on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    UnRegisterEvalItemNameChangedHandler();
                    FilterViewModel.Dispose();
                    DashboardThumbnailsViewModel.Dispose();
                    DashboardPlotsViewModel.Dispose();
                    DashboardTableViewModel.Dispose();
                    CalibrationSettingsViewModel.Dispose();
                    ConcentrationGroupingViewModel.Dispose();
                    InjectionsViewModel.Dispose();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Calibration settings adapt to the new mode before UpdateGroups switches between the
        /// calibration and trend chart.
        /// </summary>
        public void GroupingModeChanged()
        {
            CalibrationSettingsViewModel.GroupingModeChanged();
            UpdateGroups();
        }

        /// <summary>
        /// A different report point can change groups and table columns, so the groups, the group
        /// count, the grouping count and the columns are all refreshed.
        /// </summary>
        public void SelectedReportPointChanged()
        {
            UpdateGroups();
            RaisePropertyChanged(() => GroupCount);
            ConcentrationGroupingViewModel.UpdateGroupingCount();
            DashboardTableViewModel.UpdateColumns();
        }
    }

    /// <summary>
    /// Wraps a report point key for binding, taking its display name directly from the key.
    /// </summary>
    public class ReportPointChoice : PropertyChangedNotifier
    {
        public ReportPointDataModelKey Value { get; }

        public string Name => Value.Name;

        public ReportPointChoice(ReportPointDataModelKey reportPointKey)
        {
            Value = reportPointKey;
        }
    }
}
