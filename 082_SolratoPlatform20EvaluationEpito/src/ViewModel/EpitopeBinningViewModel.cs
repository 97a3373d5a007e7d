/*
 * Coordinates an epitope binning evaluation item: it builds the filter, grouping, injection,
 * alignment, subtraction, colour and dashboard child view models around one EpitopeBinningModel
 * and passes change notifications between them. Child callbacks and external edits update the
 * model first and then refresh the dashboard elements (thumbnails, sensorgrams, heat map, bin
 * chart, table) in a fixed order. Most refresh paths run between
 * DashboardTableViewModel.SuspendUpdates and ResumeUpdates, and these brackets nest when one
 * bracketed method calls another. The shared update module maps triggers to handlers registered in
 * the constructor. Boundary line edits pass through two chained quick actions, one dispatched
 * synchronously and one asynchronously.
 */
#region usings

using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Resources;
using Solrato.Platform20.Common.Resources.Components;
using Solrato.Platform20.Common.Resources.Components.DashboardView;
using Solrato.Platform20.Common.Threading;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Selection;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Binning;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.CurveGrouping;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.CurveInjection;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.CurveSubtraction;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using Solrato.Platform20.Common.DialogService;

#endregion

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel
{
    /// <summary>
    /// Acts as the callback target for its own child view models, so most public members are called
    /// by those children rather than by the view.
    /// </summary>
    public sealed class EpitopeBinningViewModel : EvaluationItemViewModel,
        IEpitopeBinningGroupingViewModelCallback,
        IParentGroupingViewModel,
        IEpitopeBinningInjectionsViewModelCallback,
        IThumbnailGroupParentCallback,
        IThumbnailSelectionCallback,
        IColorByAllCurvesProvider,
        IShowHideMarkersCallback,
        IMarkersGuiState,
        IEpitopeBinningSensorgramCallback,
        IEpitopeBinningCurveSubtractionViewModelCallback,
        ISensorgramSettingsChangedCallback,
        IAxisSettingCallback
    {
        /// <summary>
        /// Runs UpdateAfterBoundaryLinesChanged through a synchronous dispatch; BoundaryLineChanged
        /// requests it, and Dispose releases it.
        /// </summary>
        private QuickAction _sensorgramBoundaryQuickAction;
        /// <summary>
        /// Runs UpdateHeatMapResultAfterBoundaryChanged through an asynchronous dispatch and is
        /// requested only at the end of UpdateAfterBoundaryLinesChanged, so each boundary edit
        /// first updates the lines and then the results.
        /// </summary>
        private QuickAction _heatMapQuickAction;
        /// <summary>
        /// Built with this instance; it creates the dashboard view models in the constructor and
        /// later serves CreateDashboardElementViewModel.
        /// </summary>
        private readonly DashboardViewModelFactory _dashboardViewModelFactory;
        /// <summary>
        /// Lets repeated Dispose calls dispose the children only once, while base.Dispose still
        /// runs every time.
        /// </summary>
        private bool _disposed;

        public EpitopeBinningModel Model { get; }

        public CurveFilterViewModel FilterViewModel { get; }

        /// <summary>
        /// The setters are internal, so code outside this assembly cannot replace these dashboard
        /// view models.
        /// </summary>
        public DashboardThumbnailsViewModel DashboardThumbnailsViewModel { get; internal set; }
        public DashboardSensorgramsViewModel DashboardSensorgramsViewModel { get; internal set; }
        public DashboardHeatMapViewModel DashboardHeatMapViewModel { get; internal set; }
        public DashboardBinChartViewModel DashboardBinChartViewModel { get; internal set; }
        public DashboardTableViewModel DashboardTableViewModel { get; internal set; }

        /// <summary>
        /// Both overrides read through DashboardThumbnailsViewModel, so they need it to be set
        /// before they are used.
        /// </summary>
        public override ThumbnailListViewModel ThumbnailListViewModel => DashboardThumbnailsViewModel.ThumbnailListViewModel;
        public override bool IsThumbnailsVisible => this.DashboardThumbnailsViewModel.IsVisible;

        public override string NoAnalysableDataAvailableText => "No sensorgrams selected";

        public EpitopeBinningGroupingViewModel EpitopeBinningGroupingViewModel { get; }
        public EpitopeBinningInjectionsViewModel EpitopeBinningInjectionsViewModel { get; set; }
        public IUpdateModule Updater { get; }
        public ColorByViewModel ColorByViewModel { get; }

        public EpitopeBinningCurveSubtractionViewModel CurveSubtractionViewModel { get; }

        /// <summary>
        /// Construction order matters: the table view model must exist before
        /// AntibodyNameSettingsViewModel receives it, and all dashboard view models must exist
        /// before the name-change handler and the reference line calls at the end run.
        /// </summary>
        public EpitopeBinningViewModel(EpitopeBinningModel model, IDialogService dialogService, IHelpManager help) :
            base(model)
        {
            Model = model;

            // Quick actions are created first, so boundary callbacks have targets as soon as any
            // child view model exists.
            CreateQuickActions();

            FilterViewModel = new CurveFilterViewModel(Model.CurveFilterModel, this, model.GxPFeature);

            EpitopeBinningGroupingViewModel = new EpitopeBinningGroupingViewModel(Model, this);

            // Dependencies are registered before updates are suspended; updates then stay
            // suspended while the children are built and resume only after EpitopeBinningInitiate
            // has been triggered.
            var updater = model.Updater;
            RegisterUpdateDependencies(updater);
            updater.SuspendUpdates();
            Updater = updater;

            // The alignments view model is local because it is passed both to the dashboard
            // factory and to the settings panel item list.
            var alignments = new EpitopeBinningAlignmentsViewModel(
                model.EpitopeBinningSensorgramModel.AlignmentsModel,
                dialogService,
                model.GxPFeature);
            // Receives this instance as IColorByAllCurvesProvider, which supplies its curves
            // through CreateAllColorByCurvesList.
            ColorByViewModel = ColorByViewModel.Create(model.SensorgramChartSettingsModel.ChartSettingsModel, this, model.GxPFeature);

            _dashboardViewModelFactory = new DashboardViewModelFactory(this);
            _dashboardViewModelFactory.CreateDashboardViewModels(alignments, help, dialogService);

            CurveSubtractionViewModel = new EpitopeBinningCurveSubtractionViewModel(Model.EpitopeBinningCurveSubtractionModel, this, model.GxPFeature);

            CreateDashboardViewModel(Model, false, dialogService);
            EpitopeBinningInjectionsViewModel = new EpitopeBinningInjectionsViewModel(
                Model.PrimaryAntibodyInjections,
                Model.SecondaryAntibodyInjections,
                Model.AntigenInjections,
                Model.AssignableInjections,
                this,
                Model.GxPFeature);

            // Items are listed in the order shown; the grouping and injection view models are the
            // same instances exposed as properties.
            var viewModelItems = new List<ISettingsPanelItemViewModel>
            {
                EpitopeBinningGroupingViewModel,
                EpitopeBinningInjectionsViewModel,
                alignments,
                CurveSubtractionViewModel,
                new EpitopeBinningSettingsViewModel(model.BinSettingsModel, Model.GxPFeature),
                new AntibodyNameSettingsViewModel(model.AntibodyNameModel, model.GxPFeature,DashboardTableViewModel)
            };

            // True when the grouping model holds at least one curve; it is set before the panel is
            // built because the panel takes the bool by value, a snapshot that later
            // recomputations do not change.
            IsAnalysableDataAvailable = Model.GroupingModel.Curves.Any();

            EvalItemSettingsPanelViewModel = new EvalItemSettingsPanelViewModel(FilterViewModel, DashboardViewModel, viewModelItems, Model.GuiState, IsAnalysableDataAvailable);

            // Propagates item renames to the window titles of all five dashboard elements.
            Model.ItemNameChanged += delegate
            {
                DashboardThumbnailsViewModel.UpdateWindowTitle(Model.Name);
                DashboardSensorgramsViewModel.UpdateWindowTitle(Model.Name);
                DashboardHeatMapViewModel.UpdateWindowTitle(Model.Name);
                DashboardBinChartViewModel.UpdateWindowTitle(Model.Name);
                DashboardTableViewModel.UpdateWindowTitle(Model.Name);
            };
            // Reference lines are populated once with the state built so far and again after
            // updates resume following the initiate trigger.
            DashboardThumbnailsViewModel.PopulateAndUpdateReferenceLines();
            updater.Trigger(UpdateTriggers.EpitopeBinningInitiate);
            updater.ResumeUpdates();
            DashboardThumbnailsViewModel.PopulateAndUpdateReferenceLines();
        }

        private void CreateQuickActions()
        {
            // Both quick actions wrap their handler's Execute method; only the dispatch kind
            // differs.
            _sensorgramBoundaryQuickAction = new QuickAction(new DispatchSynchronousAction(UpdateAfterBoundaryLinesChanged).Execute);
            _heatMapQuickAction = new QuickAction(new DispatchAsynchronousAction(UpdateHeatMapResultAfterBoundaryChanged).Execute);
        }

        private void RegisterUpdateDependencies(IUpdateModule updater)
        {
            // A heat map or table selection change runs SelectionChanged, which reloads the
            // sensorgram curves for the selected interactions; the listed triggers are paired with
            // this dependency.
            updater.RegisterUpdateDependency(new[] {UpdateTriggers.HeatMapAndTableSelectionChanged},
                SelectionChanged,
                new List<Trigger>
                {
                    UpdateTriggers.SensorgramBoundaryGroupingChanged,
                    UpdateChartSettingsTriggers.SensorgramBoundariesValuesChangedFromBoundaryModel
                });
                
            // Marker changes, including those from UpdateMarkersForExternalChanges, refresh marker
            // states in the table, sensorgrams and thumbnails.
            updater.RegisterUpdateDependency(
                new[] { UpdateTriggers.EpitopeBinningCurveMarkersChanged },
                MarkersUpdated,
                Enumerable.Empty<Trigger>());

            // Applied and not-applied exclusions share ExcludeUpdated and differ only in the flag
            // passed to the thumbnails and sensorgrams.
            updater.RegisterUpdateDependency(new[] { UpdateTriggers.EpitopeBinningCurveExcluded },
                () => ExcludeUpdated(true),
                new[] { EpitopeBinningSelection.SelectionChangedFromHeatMapOrTable });

            updater.RegisterUpdateDependency(new[] { UpdateTriggers.EpitopeBinningCurveExcludedNotApplied },
                () => ExcludeUpdated(false),
                Enumerable.Empty<Trigger>());

            // Toggling boundary display only redraws the reference lines in the thumbnails.
            updater.RegisterUpdateDependency(new List<Trigger>
                {
                    UpdateChartSettingsTriggers.SensorgramShowBoundariesChanged
                },
                ShowBoundarariesChanged,
                Enumerable.Empty<Trigger>());
        }

        /// <summary>
        /// The callback raises IsThumbnailsVisible because that property reads the thumbnails
        /// element's visibility, which the created element can change.
        /// </summary>
        protected override DashboardElementViewModel CreateDashboardElementViewModel(string dashboardElementIdentifier)
        {
            return _dashboardViewModelFactory.CreateDashboardElementViewModel(dashboardElementIdentifier,
                () => RaisePropertyChanged(() => IsThumbnailsVisible));
        }

        /// <summary>
        /// Unlike GroupingModeChanged, this path does not refresh the sensorgrams directly and
        /// relies on the grouping trigger instead.
        /// </summary>
        public void GroupingIncludedChanged()
        {
            DashboardTableViewModel.SuspendUpdates();

            DashboardThumbnailsViewModel.GroupingChanged();
            Updater.Trigger(UpdateTriggers.EpitopeBinningGroupingChanged);

            DashboardTableViewModel.ResumeUpdates();
        }

        public void GroupingModeChanged()
        {
            DashboardTableViewModel.SuspendUpdates();

            DashboardThumbnailsViewModel.GroupingChanged();
            DashboardSensorgramsViewModel.UpdateAfterFilterOrGroupingChanged();
            Updater.Trigger(UpdateTriggers.EpitopeBinningGroupingChanged);

            DashboardTableViewModel.ResumeUpdates();
        }

        /// <summary>
        /// Compares group lists from before and after the filter update to decide whether the curve
        /// display must be refreshed.
        /// </summary>
        public override void UpdateAfterFilterChanged()
        {
            DashboardTableViewModel.SuspendUpdates();

            // The shallow clone keeps the previous group list, because
            // UpdateAtFilteredCurvesChanged replaces the model's groups.
            var oldModel = (GroupingModel)Model.GroupingModel.ShallowClone();
            Model.UpdateAtFilteredCurvesChanged();

            var oldSelectedGroups = oldModel.CurveGroups.Cast<ICurveGroupModel>().ToList();
            var newSelectedGroups = Model.GroupingModel.CurveGroups.Cast<ICurveGroupModel>().ToList();

            // Carries the selection from the old groups onto the new ones, so the IsSelected
            // checks below see the selection as it stands after filtering.
            GroupingUpdateStrategy.ApplySelection(newSelectedGroups, oldSelectedGroups);

            var newGroups = GroupingUpdateStrategy.GetNewGroupModels(newSelectedGroups, oldSelectedGroups).Cast<CurveGroupModel>().ToList();
            var changedGroups = GroupingUpdateStrategy.GetChangedGroupModels(newSelectedGroups, oldSelectedGroups).Cast<CurveGroupModel>().ToList();

            // Refresh when a new or changed group is selected, or when no group is selected at
            // all; for example, if the filter removes curves from group A while only an unchanged
            // group B is selected, this branch is skipped.
            if (newGroups.Union(changedGroups).Any(g => g.IsSelected) || !Model.GroupingModel.CurveGroups.Any(g => g.IsSelected))
            {
                UpdateCurrentCurvesDisplay();
            }
            // Repopulates thumbnails and curve rows and shows the subtraction column for the
            // filtered groups.
            UpdateCurveSubtractionDisplay();

            EpitopeBinningGroupingViewModel.Refresh();
            DashboardThumbnailsViewModel.UpdateReferenceLinesInThumbnails();

            // Recomputed after filtering, since the filter can leave no curves.
            IsAnalysableDataAvailable = Model.GroupingModel.Curves.Any();
            DashboardTableViewModel.ResumeUpdates();
        }

        /// <summary>
        /// The model's results are updated before the trigger fires, so the handlers registered for
        /// the trigger read updated results.
        /// </summary>
        public override void UpdateExcludeForExternalChanges(IReadOnlyList<ICurveModel> changedExcludeAndCurveMarkerCurves)
        {
            Model.UpdateResultForCurveExcludeChanges(changedExcludeAndCurveMarkerCurves);
            Updater.Trigger(UpdateTriggers.EpitopeBinningCurveExcluded);
            // When excluded data is hidden, newly excluded curves must disappear, so visibility is
            // refreshed; when it is shown, nothing is hidden and this step is skipped.
            if (!Model.GuiState.IsExcludedDataShown)
            {
                UpdateExcludedDataVisibility();
            }
        }

        public override void UpdateMarkersForExternalChanges(IReadOnlyList<ICurveModel> changedExcludeAndCurveMarkerCurves)
        {
            DashboardSensorgramsViewModel.UpdateMarkerStates();
            Updater.Trigger(UpdateTriggers.EpitopeBinningCurveMarkersChanged);
        }

        /// <summary>
        /// Marker definitions changed, so lists are rebuilt in the three views that show markers
        /// instead of only updating their states.
        /// </summary>
        public override void UpdateMarkerDefinitionsForExternalChanges()
        {
            DashboardSensorgramsViewModel.RecreateMarkersList();
            DashboardHeatMapViewModel.RecreateMarkersList();
            DashboardTableViewModel.RecreateMarkersList();
        }

        /// <summary>
        /// Same sequence as UpdateMajor, but it leaves curve subtraction and the grouping view
        /// untouched and does not suspend the table.
        /// </summary>
        public override void UpdatePendingReportPointEditsItemSpecific()
        {
            Model.GroupingModel.ResetGroups();
            Model.UpdateAtFilteredCurvesChanged();
            Model.UpdateAlignments();
            DashboardSensorgramsViewModel.UpdateAlignments();
            DashboardThumbnailsViewModel.PopulateThumbnails();
            DashboardTableViewModel.UpdateTable();
        }

        /// <summary>
        /// Variable, run property and major edits all use the full rebuild in UpdateMajor.
        /// </summary>
        public override void UpdatePendingVariableEditsItemSpecific()
        {
            UpdateMajor();
        }

        public override void UpdatePendingRunPropertiesEditsItemSpecific()
        {
            UpdateMajor();
        }

        public override void UpdatePendingMajorChangeItemSpecific()
        {
            UpdateMajor();
        }

        /// <summary>
        /// Reports what the chart currently shows, while BoundaryLinesVisible computes whether
        /// lines should be shown.
        /// </summary>
        public bool BoundaryLinesVisibleInChart() => DashboardSensorgramsViewModel.BoundaryLinesVisible();

        /// <summary>
        /// Needs boundaries enabled, at least one curve in the selected groups, and something
        /// visible among those curves.
        /// </summary>
        public bool BoundaryLinesVisible() => 
            DashboardSensorgramsViewModel.BoundaryLinesEnabled() &&
            Model.AllCurvesInSelectedGroups.Any() &&
            AnyExcludedDataToShow;

        /// <summary>
        /// False only when every curve in the selected groups is excluded and excluded data is
        /// hidden; for example, three selected curves, all excluded, with excluded data hidden,
        /// give false.
        /// </summary>
        private bool AnyExcludedDataToShow => !Model.AllCurvesInSelectedGroups.All(c => c.Markers.Excluded) || IsExcludedDataShown;

        /// <summary>
        /// Groups are reset before refiltering; subtraction is reset before alignments are
        /// recomputed; the model's alignments are updated before the sensorgram view reads them.
        /// </summary>
        private void UpdateMajor()
        {
            DashboardTableViewModel.SuspendUpdates();
            Model.GroupingModel.ResetGroups();
            Model.UpdateAtFilteredCurvesChanged();
            UpdateCurveSubtractionMajor();
            Model.UpdateAlignments();
            DashboardSensorgramsViewModel.UpdateAlignments();
            DashboardThumbnailsViewModel.PopulateThumbnails();
            EpitopeBinningGroupingViewModel.Refresh();
            DashboardTableViewModel.UpdateTable();
            DashboardTableViewModel.ResumeUpdates();
        }

        public void SelectedPrimaryAntibodyChanged(InjectionTypeAndIndexAndSubInjectionModel oldValue)
        {
            UpdateAtSelectedInjectionChanged();
        }

        public void SelectedSecondaryAntibodyChanged(InjectionTypeAndIndexAndSubInjectionModel oldValue)
        {
            UpdateAtSelectedInjectionChanged();
        }

        /// <summary>
        /// Only an antigen change also updates whether immobilized ligand is offered as a grouping
        /// choice, before the shared update runs.
        /// </summary>
        public void SelectedAntigenChanged(InjectionTypeAndIndexAndSubInjectionModel oldValue)
        {
            Model.UpdateImmobilizedLigandGroupingChoiceInclusion();
            UpdateAtSelectedInjectionChanged();
        }

        /// <summary>
        /// The model recalculates first; grouping, table columns, sensorgrams and thumbnails then
        /// read the new alignment results.
        /// </summary>
        public void AlignmentChanged()
        {
            DashboardTableViewModel.SuspendUpdates();
            Model.UpdateAfterAlignmentChanged();
            EpitopeBinningGroupingViewModel.Refresh();
            DashboardTableViewModel.UpdateEpitopeBinningColumns();
            DashboardSensorgramsViewModel.AlignmentsChanged();
            DashboardThumbnailsViewModel.PopulateAndUpdateReferenceLines();
            DashboardTableViewModel.ResumeUpdates();
        }

        public void ColorByChanged()
        {
            DashboardSensorgramsViewModel.UpdateChartColors();
            DashboardThumbnailsViewModel.UpdateThumbnailColors();
        }

        /// <summary>
        /// Table calls use ?., so they are skipped while DashboardTableViewModel is null; the other
        /// dashboard calls are made unconditionally.
        /// </summary>
        private void UpdateAtSelectedInjectionChanged()
        {
            DashboardTableViewModel?.SuspendUpdates();

            Model.UpdateAtSelectedInjectionChanged();

            DashboardSensorgramsViewModel.UpdateAlignments();
            DashboardThumbnailsViewModel.PopulateAndUpdateReferenceLines();
            EpitopeBinningGroupingViewModel.Refresh();
            DashboardTableViewModel?.UpdateEpitopeBinningColumns();
            // Recomputed because a different injection selection can change which curves are
            // grouped.
            IsAnalysableDataAvailable = Model.GroupingModel.Curves.Any();
            DashboardTableViewModel?.ResumeUpdates();
        }

        /// <summary>
        /// Thumbnail selection is treated as a grouping change and then the table rows are rebuilt.
        /// </summary>
        public void SelectedThumbnailsChanged()
        {
            DashboardTableViewModel?.SuspendUpdates();
            Updater.Trigger(UpdateTriggers.EpitopeBinningGroupingChanged);
            DashboardTableViewModel?.UpdateRows();
            DashboardTableViewModel?.ResumeUpdates();
        }

        /// <summary>
        /// Unlike the other handlers, this one uses ?. on the sensorgram view model as well as on
        /// the table.
        /// </summary>
        public void HandleGroupsChanged()
        {
            DashboardTableViewModel?.SuspendUpdates();

            ThumbnailListViewModel.HandleGroupsChanged();
            DashboardSensorgramsViewModel?.HandleGroupsChanged();
            DashboardTableViewModel?.UpdateRows();
            DashboardTableViewModel?.ResumeUpdates();
        }

        /// <summary>
        /// Returns a new list of every curve in the grouping model, regardless of selection.
        /// </summary>
        public List<ICurveModel> CreateAllColorByCurvesList() => Model.GroupingModel.Curves.ToList();

        public bool IsExcludedDataShown => Model.GuiState.IsExcludedDataShown;
        public bool IsCurveMarkersShown => Model.GuiState.IsCurveMarkersShown;

        /// <summary>
        /// The GUI state is written first, because the refresh views read it through
        /// IsExcludedDataShown.
        /// </summary>
        public void ExcludedDataVisible(bool value)
        {
            Model.GuiState.IsExcludedDataShown = value;
            UpdateExcludedDataVisibility();
        }

        private void UpdateExcludedDataVisibility()
        {
            DashboardSensorgramsViewModel.ShowExcludeUpdated();
            DashboardTableViewModel.ExcludeDataUpdated();
            UpdateMarkersAndExclude();
        }

        /// <summary>
        /// Thumbnails are fully repopulated rather than updated in place.
        /// </summary>
        private void UpdateMarkersAndExclude()
        {
            DashboardThumbnailsViewModel.PopulateThumbnails();
        }

        /// <summary>
        /// The flag is stored before the trigger and the per-view refreshes, so they all read the
        /// new value.
        /// </summary>
        public void CurveMarkersVisible(bool value)
        {
            DashboardTableViewModel.SuspendUpdates();
            Model.GuiState.IsCurveMarkersShown = value;
            Updater.Trigger(UpdateTriggers.EpitopeBinningCurveMarkersVisibilityChanged);
            DashboardSensorgramsViewModel.ShowMarkersUpdated();
            DashboardHeatMapViewModel.ShowMarkersUpdated();
            DashboardBinChartViewModel.ShowMarkersUpdated();
            DashboardTableViewModel.ResumeUpdates();
        }

        /// <summary>
        /// Runs through the registered dependency for EpitopeBinningCurveMarkersChanged.
        /// </summary>
        private void MarkersUpdated()
        {
            DashboardTableViewModel.SuspendUpdates();
            DashboardTableViewModel.UpdateMarkerStates();
            DashboardSensorgramsViewModel.UpdateMarkerStates();
            DashboardThumbnailsViewModel.UpdateMarkerStates();
            DashboardTableViewModel.ResumeUpdates();
        }

        /// <summary>
        /// The thumbnails and sensorgrams receive the applied flag; the table updates exclusion
        /// states the same way in both cases.
        /// </summary>
        private void ExcludeUpdated(bool applied)
        {
            DashboardTableViewModel.SuspendUpdates();
            DashboardThumbnailsViewModel.UpdateExcludeStates(applied);
            DashboardTableViewModel.UpdateExcludeStates();
            DashboardSensorgramsViewModel.UpdateExcludeStates(applied);
            DashboardTableViewModel.ResumeUpdates();
        }

        /// <summary>
        /// Requests the quick action instead of updating directly; the work happens in
        /// UpdateAfterBoundaryLinesChanged.
        /// </summary>
        public void BoundaryLineChanged()
        {
            _sensorgramBoundaryQuickAction.RequestExecution();
        }

        /// <summary>
        /// Redraws the boundary lines and thumbnail reference lines, then requests the asynchronous
        /// heat map result update.
        /// </summary>
        private void UpdateAfterBoundaryLinesChanged()
        {
            DashboardSensorgramsViewModel.BoundaryLineChanged();
            DashboardThumbnailsViewModel.UpdateReferenceLinesInThumbnails();
            _heatMapQuickAction.RequestExecution();
        }

        /// <summary>
        /// Results are recomputed from the new boundaries before the table columns that show them
        /// are updated.
        /// </summary>
        private void UpdateHeatMapResultAfterBoundaryChanged()
        {
            DashboardTableViewModel.SuspendUpdates();
            Model.ResultMapper.UpdateResults();
            DashboardTableViewModel.UpdateEpitopeBinningColumns();
            DashboardTableViewModel.ResumeUpdates();
        }

        /// <summary>
        /// Loads the curves of the selected interactions into the sensorgram view before its
        /// boundary lines and selection state are updated.
        /// </summary>
        public void SelectionChanged()
        {
            DashboardSensorgramsViewModel.UpdateModelCurvesAndAlignment(Model.Selection.SelectedInteractionCurves);
            DashboardSensorgramsViewModel.EpitopeBinningBoundaryViewModel.UpdateLines();
            DashboardSensorgramsViewModel.UpdateSelectionChanged();
        }

        public void ShowBoundarariesChanged()
        {
            DashboardThumbnailsViewModel.UpdateReferenceLinesInThumbnails();
        }

        #region IEpitopeBinningCurveSubtractionViewModelCallback implementation

        /// <summary>
        /// Rebuilds the subtracted curve groups for the new blank definition, then refreshes
        /// thumbnails, curves and the subtraction column.
        /// </summary>
        void IEpitopeBinningCurveSubtractionViewModelCallback.SelectedBlankDefinitionChanged()
        {
            DashboardTableViewModel.SuspendUpdates();

            Model.UpdateSubtractedCurveGroups();
            UpdateCurveSubtractionDisplay();

            DashboardTableViewModel.ResumeUpdates();
        }

        /// <summary>
        /// The table is suspended here and again inside the called method, so these brackets nest.
        /// </summary>
        void IEpitopeBinningCurveSubtractionViewModelCallback.SelectedBlankInjectionChanged()
        {
            DashboardTableViewModel.SuspendUpdates();
            UpdateAfterSelectedBlankInjectionChanged();
            DashboardTableViewModel.ResumeUpdates();
        }

        /// <summary>
        /// Forces NoSubtraction before regrouping, so a major change always leaves subtraction
        /// switched off.
        /// </summary>
        private void UpdateCurveSubtractionMajor()
        {
            DashboardTableViewModel.SuspendUpdates();
            CurveSubtractionViewModel.CurveSubtractionMode = CurveSubtractionMode.NoSubtraction;
            Model.UpdateSubtractedCurveGroups();
            CurveSubtractionViewModel.Update();
            DashboardTableViewModel.ResumeUpdates();
        }

        /// <summary>
        /// The model regroups before the subtraction view model updates for the new blank
        /// injection, and the display refresh comes last.
        /// </summary>
        private void UpdateAfterSelectedBlankInjectionChanged()
        {
            DashboardTableViewModel.SuspendUpdates();
            Model.UpdateSubtractedCurveGroups();
            CurveSubtractionViewModel.UpdateAtBlankInjectionChanged();
            UpdateCurveSubtractionDisplay();
            DashboardTableViewModel.ResumeUpdates();
        }

        private void UpdateCurveSubtractionDisplay()
        {
            DashboardTableViewModel.SuspendUpdates();
            DashboardThumbnailsViewModel.PopulateThumbnails();
            UpdateCurrentCurvesDisplay();
            UpdateBlankSubtractionColumns();
            DashboardTableViewModel.ResumeUpdates();
        }

        /// <summary>
        /// Raising the change for DashboardSensorgramsViewModel makes bindings re-read that
        /// property after its curves are updated.
        /// </summary>
        private void UpdateCurrentCurvesDisplay()
        {
            DashboardTableViewModel.SuspendUpdates();
            DashboardSensorgramsViewModel.UpdateAfterFilterOrGroupingChanged();
            RaisePropertyChanged(() => DashboardSensorgramsViewModel);
            DashboardTableViewModel.UpdateRows();
            DashboardTableViewModel.ResumeUpdates();
        }

        /// <summary>
        /// Only ever shows the subtracted curves column; in NoSubtraction mode nothing is changed
        /// here.
        /// </summary>
        private void UpdateBlankSubtractionColumns()
        {
            if (CurveSubtractionViewModel.CurveSubtractionMode == CurveSubtractionMode.NoSubtraction)
            {
                return;
            }
            DashboardTableViewModel.ShowSubtractedCurvesColumn();
        }
        #endregion

        /// <summary>
        /// Children are disposed only on an explicit dispose and only the first time; base.Dispose
        /// is always called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _sensorgramBoundaryQuickAction.Dispose();
                    _heatMapQuickAction.Dispose();
                    CurveSubtractionViewModel.Dispose();
                    DashboardThumbnailsViewModel.Dispose();
                    DashboardTableViewModel.Dispose();
                    DashboardSensorgramsViewModel.Dispose();
                    DashboardHeatMapViewModel.Dispose();
                    DashboardBinChartViewModel.Dispose();
                    EpitopeBinningGroupingViewModel.Dispose();
                    FilterViewModel.Dispose();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
        /// <summary>
        /// A log scale change redraws only the thumbnail images; the other dashboard views are not
        /// touched here.
        /// </summary>
        public void LogscaleChanged()
        {
            DashboardThumbnailsViewModel.UpdateThumbnailImages();
        }
    }
}
