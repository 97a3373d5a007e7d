/*
 * Presents one kinetics and affinity evaluation item. A single view model builds and owns the
 * dashboard panels and the settings panels, and it is the callback target for all of them. User
 * actions, machine-learning results and marker or selection events change the shared
 * KineticsAffinityModel. Those changes then reach the panels through a few refresh routines,
 * mainly UpdateWorkspace and UpdateWorkspaceAndThumbnails. The series selection and the acceptance
 * model are shared by every panel, so construction order matters, and Dispose detaches the event
 * handlers that construction attached.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Resources.Components.DashboardView;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.GuiState;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Fit;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.OnOffRateMap;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.RmaxLigandDecay;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    /// <summary>
    /// Implements many narrow callback interfaces so that each child view model can call back into
    /// this one object. Most callbacks end by refreshing the model-dependent panels for some set of
    /// series.
    /// </summary>
    public sealed class KineticsAffinityViewModel :
        EvaluationItemViewModel,
        IAcceptanceChangeCallback,
        IInitialValueCallback,
        IAcceptanceStateSettingsCallback,
        IClassificationChangeCallback,
        IMachineLearningViewModelCallback,
        IOnOffColorByCallback,
        IDashboardResultTableViewModelCallback,
        IDashboardThumbnailsViewModelCallback,
        IDashboardSensorgramsViewModelCallback,
        IDashboardFitDetailsViewModelCallback,
        IKineticsAffinityGroupingViewModelCallback,
        IKineticsAffinityModeSelectionViewModelCallback,
        IBlankSettingsViewModelCallback,
        IFitModelsViewModelCallback,
        IInitialValuesViewModelCallback,
        IResultTableCallback,
        IShowHideMarkersCallback,
        IConstantRmaxClassificationChangeCallback,
        IMarkersGuiState
    {
        /// <summary>
        /// _help is the caller's help manager, and the Purpose setter switches its context.
        /// _dialogHelp reuses the same help file with a fixed topic page and is handed to every
        /// dashboard panel. It is null when no help manager is supplied.
        /// </summary>
        private readonly IHelpManager _help;
        private readonly IHelpManager _dialogHelp;
        /// <summary>
        /// One instance is shared by the acceptance settings, result table, thumbnails, on/off and
        /// KD charts and classification panel. Accept and reject actions therefore act on the same
        /// series selection and report back through IAcceptanceChangeCallback.
        /// </summary>
        private readonly AcceptanceModel _acceptanceModel;
        /// <summary>
        /// Makes Dispose release the child view models and event handlers only on its first call.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Null until ShowApplyRmaxAdjustmentDialog first runs, and kept after the dialog closes.
        /// Filter, exclude and Rmax ligand decay updates therefore keep calling
        /// UpdateAfterExternalChanges on it while it exists.
        /// </summary>
        private RmaxLigandDecayDialogViewModel _rmaxLigandDecayDialogViewModel;
        /// <summary>
        /// Assigned by CreateResultTableViewModel while the dashboard result table is built. Its
        /// column sorters also drive thumbnail sorting through ResultTableSortOrderChanged.
        /// </summary>
        private ResultTableViewModel _resultTableViewModel;
        /// <summary>
        /// Shared by the thumbnails panel and the sensorgrams panel. The synchronizer is also
        /// passed to every image collection created for export, so the expected-Rmax and
        /// extra-curve display is driven by one object in all of them.
        /// </summary>
        private readonly ExpectedRmaxViewModel _expectedRmaxViewModel;
        private readonly IShowRmaxExpectedAndExtraCurvesSynchronizer _showRmaxExpectedAndExtraCurvesSynchronizer;

        /// <summary>
        /// The base class stores the model as ModelBase. This cast works because the constructor
        /// only accepts a KineticsAffinityModel.
        /// </summary>
        public KineticsAffinityModel Model { get { return (KineticsAffinityModel) ModelBase; } }

        public DashboardThumbnailsViewModel DashboardThumbnailsViewModel { get; }

        public DashboardResultTableViewModel DashboardResultTableViewModel { get; }

        public DashboardOnOffRateChartViewModel DashboardOnOffRateChartViewModel { get; }

        public DashboardKDChartViewModel DashboardKDChartViewModel { get; }

        public DashboardSensorgramsViewModel DashboardSensorgramsViewModel { get; }

        public DashboardFitDetailsViewModel DashboardFitDetailsViewModel { get; }

        public DashboardClassificationViewModel ClassificationViewModel { get; }

        public KineticsAffinityGroupingViewModel KineticsAffinityGroupingViewModel { get; }

        public KineticsAffinityModeSelectionViewModel KineticsAffinityModeSelectionViewModel { get; }

        public BlankSettingsViewModel BlankSettingsViewModel { get; }

        public FitModelsViewModel FitModelsViewModel { get; }

        public InitialValuesViewModel InitialValuesViewModel { get; }

        public MachineLearningViewModel MachineLearningViewModel { get; }

        public AcceptanceStateSettingsViewModel AcceptanceStateSettingsViewModel { get; }

        /// <summary>
        /// The thumbnail list belongs to the thumbnails dashboard panel; the base class sees it
        /// through this override.
        /// </summary>
        public override ThumbnailListViewModel ThumbnailListViewModel
        {
            get { return DashboardThumbnailsViewModel.ThumbnailListViewModel; }
        }

        public OnOffColorByViewModel ColorByViewModel { get; set; }

        /// <summary>
        /// Backed by the model. The setter ignores unchanged values, so SeriesVisibilityChanged
        /// redraws the table, charts and thumbnails only on a real toggle.
        /// </summary>
        public bool ShowRejected
        {
            get
            {
                return Model.ShowRejected;
            }
            set
            {
                if (Model.ShowRejected == value)
                    return;

                Model.ShowRejected = value;
                SeriesVisibilityChanged();
            }
        }

        /// <summary>
        /// True only when at least one selected series is editable and the last selected series is
        /// editable too. With nothing selected, Any returns false and the &amp;&amp; short-circuit
        /// keeps LastSelectedSeriesModel from being read. Example: an unaccepted series and an
        /// accepted series selected, with the accepted one selected last, gives false.
        /// </summary>
        public bool IsFitModelsEnabled =>
            SelectedSeriesModels.Any(s => AcceptanceStateHelper.IsSeriesEditable(s.AcceptanceState)) &&
            AcceptanceStateHelper.IsSeriesEditable(LastSelectedSeriesModel.AcceptanceState);

        public void IsBlanksExpandedChanged(bool isExpanded)
        {
            DashboardFitDetailsViewModel.IsBlanksExpandedChanged(isExpanded);
        }

        /// <summary>
        /// Reads the purpose of the last selected series, or the model default when nothing is
        /// selected. A set applies the value only to editable selected series; if there are none,
        /// the set does nothing at all.
        /// </summary>
        public KineticsAffinityPurpose KineticsAffinityPurpose
        {
            get
            {
                return Model.LastSelectedSeriesModel?.KineticsAffinityPurpose ?? Model.DefaultPurpose;
            }

            set
            {
                ReadOnlyCollection<SeriesModel> seriesForRecalculation = GetSeriesForRecalculation();
                if (!seriesForRecalculation.Any())
                    return;

                KineticsAffinityModel.ApplyKineticsAffinityPurpose(seriesForRecalculation, value);

                // After a purpose change, machine learning may no longer be allowed, so the
                // setting is switched off before the panels are refreshed.
                SetUseMachineLearningToFalseIfNotAllowed();
                UpdateWorkspaceAndThumbnails(seriesForRecalculation);
                DashboardResultTableViewModel.UpdateResultTableFitting();
                // Both help managers get a new context built from the least common purpose over
                // all series, so help follows the purpose that was just applied.
                _help.CurrentContext = HelpContext;
                _dialogHelp.CurrentContext = HelpContext;
                KineticsAffinityModeSelectionViewModel.KineticsAffinityModeRefresh();
            }
        }

        public override bool IsThumbnailsVisible
        {
            get
            {
                return DashboardThumbnailsViewModel.IsVisible;
            }
        }

        private IDialogService DialogService { get; }

        public override string NoAnalysableDataAvailableText => "No sensorgrams selected";

        private IProgressService ProgressService { get; }

        public InjectionsViewModel InjectionsViewModel { get; private set; }

        public CurveFilterViewModel FilterViewModel { get; private set; }

        public SeriesViewModel LastSelectedSeriesViewModel { get; set; }

        /// <summary>
        /// The thumbnails panel owns the selection state used by fits, recalculation and the result
        /// table.
        /// </summary>
        public IEnumerable<SeriesModel> SelectedSeriesModels
        {
            get
            {
                return DashboardThumbnailsViewModel.SelectedSeriesModels;
            }
        }

        /// <summary>
        /// Rebuilds the initial value tables of the last selected series first, so that the
        /// following redraw uses the parameters of the newly applied kinetics model. Only editable
        /// selected series are refreshed.
        /// </summary>
        public void KineticsFitModelApplied()
        {
            UpdateInitialValueTableWithNewModel();
            UpdateWorkspaceAndThumbnails(GetSeriesForRecalculation());
            DashboardResultTableViewModel.UpdateResultTableFitting();
        }

        /// <summary>
        /// Also re-applies the initial constant Rmax control to the editable selected series and
        /// re-checks whether machine learning is still allowed. The machine-learning and constant
        /// Rmax classification callbacks reuse this method as their refit refresh.
        /// </summary>
        public void AffinityFitModelApplied()
        {
            ReadOnlyCollection<SeriesModel> seriesForRecalculation = GetSeriesForRecalculation();
            FitModelsViewModel.ApplyInitialConstantRmaxControl(seriesForRecalculation);

            UpdateInitialValueTableWithNewModel();
            SetUseMachineLearningToFalseIfNotAllowed();
            UpdateWorkspaceAndThumbnails(seriesForRecalculation);
            DashboardResultTableViewModel.UpdateResultTableFitting();
        }

        /// <summary>
        /// Unlike the other apply callbacks, refreshes every selected series, including accepted
        /// and rejected ones, and updates only the fit cells of the result table.
        /// </summary>
        public void AffinityRangeSettingsApplied()
        {
            UpdateWorkspaceAndThumbnails(SelectedSeriesModels.ToList());
            DashboardResultTableViewModel.UpdateResultTableFitCells();
        }

        /// <summary>
        /// Refreshes editable selected series, then lets the result table update its constant Rmax
        /// dependent cells.
        /// </summary>
        public void ConstantRmaxApplied()
        {
            UpdateWorkspaceAndThumbnails(GetSeriesForRecalculation());
            DashboardResultTableViewModel.UpdateAtConstantRmaxUpdated();
        }

        /// <summary>
        /// Builds a new dialog view model on each call and shows it by assigning DialogContent;
        /// RmaxLigandDecayDialogViewModelOnRequestClosed handles closing. Marker and exclude edits
        /// made inside the dialog reach the same handlers as the main charts.
        /// </summary>
        public void ShowApplyRmaxAdjustmentDialog()
        {
            _rmaxLigandDecayDialogViewModel = new RmaxLigandDecayDialogViewModel(
                Model.RmaxModel.AdjustmentForControlModel,
                DialogService,
                false,
                Model.GxPFeature,
                new CurveTooltip(Model.CurveTooltipInjectionDataProvider));
            _rmaxLigandDecayDialogViewModel.RequestClosed += RmaxLigandDecayDialogViewModelOnRequestClosed;
            DialogContent = _rmaxLigandDecayDialogViewModel;
            // Removing before adding on the new instance keeps each handler attached exactly once
            // to its marker assignment.
            RemoveEventListenerForRmaxLigandDecayMarkerAssignments();
            AddEventListenerForRmaxLigandDecayMarkerAssignments();
        }

        public SeriesModel LastSelectedSeriesModel
        {
            get
            {
                return Model.LastSelectedSeriesModel;
            }
        }

        /// <summary>
        /// Includes hidden series, so refreshes and constant Rmax application driven by this
        /// property also reach series that are filtered out of view.
        /// </summary>
        public IEnumerable<SeriesModel> AllSeriesModels
        {
            get
            {
                return Model.VisibleAndHiddenSeriesModels;
            }
        }

        public ICommand SelectAllCommand
        {
            get
            {
                return DashboardThumbnailsViewModel.SelectAllCommand;
            }
        }

        /// <summary>
        /// User-driven acceptance changes ask the result table to highlight headers. The
        /// machine-learning path calls UpdateAcceptanceState with false instead.
        /// </summary>
        void IAcceptanceChangeCallback.AcceptanceStateChanged()
        {
            UpdateAcceptanceState(true);
        }

        void IAcceptanceChangeCallback.AcceptanceStateChangedForSeries(SeriesModel series)
        {
            UpdateAcceptanceStateForSeries(series);
        }

        /// <summary>
        /// Writes one audit trail entry for the series. An editable state means accept or reject
        /// was cleared. Otherwise the state is reported as "accepted" for Accepted and "rejected"
        /// for any other non-editable state. Example: series 'A' set to Accepted logs "Series 'A'
        /// was accepted", and the logger appends the evaluation item name.
        /// </summary>
        private void UpdateAcceptanceStateForSeries(SeriesModel series)
        {
            string message;
            string seriesName = DashboardThumbnailsViewModel.SeriesName(series);
            if (AcceptanceStateHelper.IsSeriesEditable(series.AcceptanceState))
            {
                message = string.Format(CultureInfo.CurrentCulture, "Accepted and rejected state cleared for series '{0}'", seriesName);
            }
            else
            {
                string acceptanceState = series.AcceptanceState == AcceptanceState.Accepted
                    ? "accepted"
                    : "rejected";
                message = string.Format(CultureInfo.CurrentCulture, "Series '{0}' was {1}", seriesName, acceptanceState);
            }
            message = Model.EvaluationItemAuditTrailLogger.AppendEvalItemName(message);
            Model.EvaluationItemAuditTrailLogger.AddLogEntry(message);
        }

        /// <summary>
        /// Sends one acceptance change to every panel that depends on acceptance.
        /// </summary>
        private void UpdateAcceptanceState(bool highlightHeaders)
        {
            // The selection is copied before DeselectHidden runs, so the result table receives the
            // series that were selected when the state changed, even if some of them are
            // deselected now.
            List<SeriesModel> selectedSeriesModels = Model.SeriesSelection.SelectedSeriesModels.ToList();
            DashboardThumbnailsViewModel.DeselectHidden();
            DashboardResultTableViewModel.UpdateAtAcceptanceStateChanged(selectedSeriesModels, highlightHeaders);
            ColorByViewModel.Update();
            DashboardOnOffRateChartViewModel.UpdateAtAcceptanceStateChanged();
            DashboardKDChartViewModel.UpdateAtAcceptanceStateChanged();
            DashboardThumbnailsViewModel.UpdateAtAcceptanceStateChanged();
            UpdateSelectedSeriesCountDisplay();
            // The fit-model and blank settings enable states depend on editability, so they are
            // refreshed after the acceptance state changes.
            KineticsAffinityModeSelectionViewModel.IsFitModelsEnabledRefresh();
            BlankSettingsViewModel.IsFitModelsEnabledRefresh();
            DashboardThumbnailsViewModel.UpdateAcceptAndRejectCommandsCanExecuteState();
            DashboardSensorgramsViewModel.UpdateSampleChartRanges();
            FitModelsViewModel.AcceptanceStateChanged();
            InitialValuesViewModel.RefreshInitialValueTable();
            ClassificationViewModel.UpdateAll();
            MachineLearningViewModel.UpdateAfterClassificationsChange();
        }

        /// <summary>
        /// Each map entry links a series, typed as object, to the kinds of change that prediction
        /// made. Series with a Fit change get refit refreshes. Acceptance certainty cells are
        /// refreshed for the selection in every non-empty case. Each AcceptanceState change is
        /// logged per series, and the panel-wide acceptance refresh then runs once. Example: {A:
        /// Fit, AcceptanceState; B: Classification} refits A, logs A, refreshes acceptance once and
        /// classifications once.
        /// </summary>
        void IMachineLearningViewModelCallback.MachineLearningChanged(IMachineLearningChanges changes)
        {
            // An empty map means prediction changed nothing, so no panel is touched.
            if (!changes.Map.Any())
                return;

            // Keys are cast to SeriesModel; a key of any other type throws InvalidCastException
            // here.
            ReadOnlyCollection<SeriesModel> affinityChangedSeriesModels = changes.Map.Where(p => p.Value.Contains(MachineLearningChangeType.Fit))
                .Select(p => (SeriesModel) p.Key).ToList().AsReadOnly();

            if (affinityChangedSeriesModels.Any())
            {
                AffinityFitModelApplied();
                DashboardResultTableViewModel.SeriesValuesUpdated(affinityChangedSeriesModels);
                UpdateWorkspaceAndThumbnails(affinityChangedSeriesModels);
            }

            DashboardResultTableViewModel.AcceptanceCertaintyUpdated(SelectedSeriesModels.ToList());

            bool acceptanceChanged = false;
            foreach (KeyValuePair<object, HashSet<MachineLearningChangeType>> p in changes.Map
                .Where(p => p.Value.Contains(MachineLearningChangeType.AcceptanceState)))
            {
                UpdateAcceptanceStateForSeries((SeriesModel) p.Key);
                acceptanceChanged = true;
            }

            if (acceptanceChanged)
            {
                // False separates prediction-made acceptance changes from user changes, which pass
                // true.
                UpdateAcceptanceState(false);
            }

            if (changes.Map.Any(p => p.Value.Contains(MachineLearningChangeType.Classification)))
            {
                UpdateClassification();
            }
        }

        /// <summary>
        /// Shows or hides the classification panel, then redraws all thumbnails because the display
        /// depends on the setting.
        /// </summary>
        void IMachineLearningViewModelCallback.UseMachineLearningChanged()
        {
            UpdateClassificationPanelVisibility();
            UpdateWorkspaceAndAllThumbnails();

            // Warns the user when prediction has just been switched on while expected Rmax has not
            // been calculated.
            if (Model.ClassifierWithDataManagerModel.MachineLearningSettingsModel.UseMachineLearning && !Model.IsExpectedRmaxCalculated)
            {
                new PredictionNotPerformedMessage(DialogService).ShowExpectedRmaxMessageBox();
            }
        }

        /// <summary>
        /// Does nothing when the dashboard has no classification element. Otherwise its visibility
        /// follows the use-machine-learning setting.
        /// </summary>
        private void UpdateClassificationPanelVisibility()
        {
            DashboardElementViewModel classificationDashboardElement =
                DashboardViewModel.DashboardElements.FirstOrDefault(e => e.DashboardElementType == DashboardElementType.Classification);
            if (classificationDashboardElement == null)
                return;

            classificationDashboardElement.IsVisible = Model.ClassifierWithDataManagerModel.MachineLearningSettingsModel.UseMachineLearning;
        }

        void IClassificationChangeCallback.ClassificationChanged()
        {
            UpdateClassification();
        }

        void IClassificationChangeCallback.ClassificationChangedForSeries(SeriesModel series)
        {
        }

        /// <summary>
        /// Refreshes the table for the current selection, recolours both rate charts, updates the
        /// thumbnails, and lets the classification and machine-learning panels recount.
        /// </summary>
        private void UpdateClassification()
        {
            DashboardResultTableViewModel.ClassificationUpdated(SelectedSeriesModels.ToList());
            DashboardOnOffRateChartViewModel.UpdateOnOffRate();
            DashboardKDChartViewModel.UpdateOnOffRate();
            DashboardThumbnailsViewModel.UpdateAtClassificationChanged();
            ClassificationViewModel.UpdateAll();
            MachineLearningViewModel.UpdateAfterClassificationsChange();
        }

        /// <summary>
        /// Runs the affinity refit refresh, then refreshes the result table values for the given
        /// series. Table and thumbnails both scroll to the selection.
        /// </summary>
        void IConstantRmaxClassificationChangeCallback.ConstantRmaxClassificationChanged(IReadOnlyList<SeriesModel> seriesModels)
        {
            AffinityFitModelApplied();
            DashboardResultTableViewModel.SeriesValuesUpdated(seriesModels.ToList().AsReadOnly());
            DashboardResultTableViewModel.ScrollSelectionIntoView();
            UpdateWorkspaceAndThumbnails(seriesModels);
            DashboardThumbnailsViewModel.ScrollSelectionIntoView();
        }

        /// <summary>
        /// Order matters here. The initial constant Rmax control is applied first, so that any fit
        /// uses it. All series, visible and hidden, are then fitted if any of them requires a fit.
        /// Every series is released with AllowAllFits after that, whether or not a fit ran.
        /// Prediction comes last, so that it sees the fitted results.
        /// </summary>
        public override async Task ApplyEvaluationMethod(IEvaluationTemplateLogger evaluationTemplateLogger)
        {
            ApplyInitialConstantRmaxControlEvaluationMethod();
            if (CheckIsAnyFitRequiredByMethod())
            {
                await FitSeries(Model.VisibleAndHiddenSeriesModels.ToList().AsReadOnly());
            }

            Model.VisibleAndHiddenSeriesModels.ToList().ForEach(s => s.AllowAllFits());

            await ApplyEvaluationMethodPrediction(evaluationTemplateLogger);
        }

        /// <summary>
        /// Skipped when machine learning is off. A successful prediction for all series ends here.
        /// Otherwise the template log records that prediction was incomplete, and it also records a
        /// missing expected Rmax when that value was not calculated.
        /// </summary>
        private async Task ApplyEvaluationMethodPrediction(IEvaluationTemplateLogger evaluationTemplateLogger)
        {
            if (!Model.ClassifierWithDataManagerModel.MachineLearningSettingsModel.UseMachineLearning)
                return;

            if (await MachineLearningViewModel.Predict())
                return;

            evaluationTemplateLogger.Add(EvaluationTemplateMessageType.PredictionNotPerformedForAll);

            if (!Model.IsExpectedRmaxCalculated)
            {
                evaluationTemplateLogger.Add(EvaluationTemplateMessageType.ExpectedRmaxNotAvailable);
            }
        }

        /// <summary>
        /// Considers all series, visible and hidden. When ApplyInitialConstantRmaxControl returns
        /// false, the initial value tables are left untouched.
        /// </summary>
        private void ApplyInitialConstantRmaxControlEvaluationMethod()
        {
            if (!FitModelsViewModel.ApplyInitialConstantRmaxControl(Model.VisibleAndHiddenSeriesModels))
                return;

            UpdateInitialValueTableWithNewModel();
            InitialValuesViewModel.UpdateInitialValueTable();
        }

        /// <summary>
        /// True when at least one series, visible or hidden, reports that a fit is required.
        /// </summary>
        private bool CheckIsAnyFitRequiredByMethod()
        {
            return Model.VisibleAndHiddenSeriesModels.Any(s => s.IsAnyFitRequired);
        }

        /// <summary>
        /// Creation order follows data dependencies. Acceptance settings come before the result
        /// table. The result table comes before the thumbnails, which take its inner table. ColorBy
        /// comes before the two rate charts, which capture it. All panels exist before
        /// UpdateWorkspace reads them. The factories also attach the marker and selection handlers
        /// that Dispose removes.
        /// </summary>
        public KineticsAffinityViewModel(KineticsAffinityModel model, IProgressService progressService, IDialogService dialogService, IHelpManager help)
            : base(model)
        {
            DialogService = dialogService;
            ProgressService = progressService;
            _help = help;
            // The dialog help manager uses a fixed topic page in the caller's help file and stays
            // null when no help manager is supplied.
            _dialogHelp = help != null ? new HelpManager(help.HelpFile, "GUID-72DE487D-F604-45C5-99A2-EA6F2519A49E.html") : null;

            _acceptanceModel = new AcceptanceModel(model.SeriesSelection, this);
            _showRmaxExpectedAndExtraCurvesSynchronizer = new ShowRmaxExpectedAndExtraCurvesSynchronizer();

            // The constant Rmax classification model reports through
            // IConstantRmaxClassificationChangeCallback. It is passed into the general
            // classification model, which reports through IClassificationChangeCallback.
            ConstantRmaxClassificationModel constantRmaxClassificationModel = new ConstantRmaxClassificationModel(this);
            ClassificationModel classificationModel = new ClassificationModel(model.SeriesSelection, constantRmaxClassificationModel, this);

            _expectedRmaxViewModel = new ExpectedRmaxViewModel();

            // Built first; its factory also subscribes to marker and exclude events of the sample
            // and affinity charts.
            DashboardSensorgramsViewModel = CreateDashboardSensorgramsViewModel(model);
            CreateFilterViewModel();
            // Later selection changes of any kind run UpdateAllSeriesSelectionChanged.
            AddEventListenerForAllSeriesSelectionChanged();
            AcceptanceStateSettingsViewModel = new AcceptanceStateSettingsViewModel(this, _acceptanceModel, model.SeriesSelection, model.GxPFeature);
            DashboardResultTableViewModel = CreateDashboardResultTableViewModel(model, _acceptanceModel);
            // The thumbnails receive this object twice, once for each of two callback interfaces,
            // together with the shared acceptance, expected-Rmax and synchronizer objects.
            DashboardThumbnailsViewModel = new DashboardThumbnailsViewModel(
                model.GuiState.ThumbnailDashboardGuiState, model, DashboardResultTableViewModel.ResultTableViewModel, AcceptanceStateSettingsViewModel,
                _acceptanceModel, model.SeriesModelProvider, this, this, dialogService, Model.Name, _dialogHelp, Model.FeatureAvailability, _expectedRmaxViewModel, _showRmaxExpectedAndExtraCurvesSynchronizer);
            DashboardFitDetailsViewModel = CreateDashboardFitDetailsViewModel(model);
            ClassificationViewModel = CreateClassificationViewModel(model, _acceptanceModel, classificationModel);
            MachineLearningViewModel = new MachineLearningViewModel(model.ClassifierWithDataManagerModel, progressService, this, DialogService, "Quality prediction");
            // Must exist before the on/off rate and KD chart view models, because both receive
            // ColorByViewModel when they are created.
            ColorByViewModel = new OnOffColorByViewModel(model.OnOffRateModel, this, model.GxPFeature);
            ColorByViewModel.Update();
            DashboardOnOffRateChartViewModel = CreateDashboardOnOffRateChartViewModel(model, _acceptanceModel);
            DashboardKDChartViewModel = CreateDashboardKdChartViewModel(model, _acceptanceModel);
            // On/off rate markers take part only in marker updates, not in exclude updates.
            AddEventListenerForOnOffMarkerAssignments();

            // The settings panels are created after the dashboards, and UpdateWorkspace below
            // reads both groups.
            FitModelsViewModel = new FitModelsViewModel(model, dialogService, this);
            CreateInjectionsViewModel();
            KineticsAffinityGroupingViewModel = new KineticsAffinityGroupingViewModel(model, this);
            KineticsAffinityModeSelectionViewModel = new KineticsAffinityModeSelectionViewModel(model, this);
            BlankSettingsViewModel = new BlankSettingsViewModel(model, this);
            InitialValuesViewModel = new InitialValuesViewModel(model, this);

            // Initial refresh: captions, workspace, colours and rate points, then the visibility
            // filters of the table, charts and thumbnails.
            UpdateChartCaptions();
            UpdateWorkspace();
            ColorByViewModel.Update();
            DashboardOnOffRateChartViewModel.UpdateAfterColorChanged();
            DashboardKDChartViewModel.UpdateAfterColorChanged();
            DashboardOnOffRateChartViewModel.UpdateOnOffRate();
            DashboardKDChartViewModel.UpdateOnOffRate();
            DashboardResultTableViewModel.SeriesVisibilityChanged();
            DashboardOnOffRateChartViewModel.SeriesVisibilityChanged();
            DashboardKDChartViewModel.SeriesVisibilityChanged();
            DashboardThumbnailsViewModel.SeriesVisibilityChanged();

            // With no series, the filtered curves are regrouped through UpdateAllFilteredCurves
            // and the result table gets default ligand columns. Otherwise the existing series fill
            // the table, charts and thumbnails without clearing the selection.
            if (Model.VisibleAndHiddenSeriesModels.Count == 0)
            {
                UpdateAllFilteredCurves();
                DashboardResultTableViewModel.AddDefaultLigandColumns();
            }
            else
            {
                DashboardResultTableViewModel.SeriesUpdated();
                ColorByViewModel.Update();
                DashboardOnOffRateChartViewModel.UpdateAfterColorChanged();
                DashboardKDChartViewModel.UpdateAfterColorChanged();
                DashboardOnOffRateChartViewModel.Update();
                DashboardKDChartViewModel.Update();
                DashboardThumbnailsViewModel.PopulateThumbnails();
            }

            CreateDashboardViewModel(Model, false, dialogService);

            // The list order is the order handed to the settings panel. The quality prediction
            // settings are added at the end, and only when that feature is available.
            List<ISettingsPanelItemViewModel> settingsPanelItemViewModels = new List<ISettingsPanelItemViewModel>
                {
                    KineticsAffinityGroupingViewModel,
                    InjectionsViewModel,
                    KineticsAffinityModeSelectionViewModel,
                    BlankSettingsViewModel,
                    FitModelsViewModel,
                    InitialValuesViewModel
                };

            if (model.FeatureAvailability.IsQualityPredictionAvailable)
            {
                settingsPanelItemViewModels.Add(MachineLearningViewModel.MachineLearningSettingsViewModel);
            }

            // Analysable data means the grouping model holds at least one curve after filtering;
            // UpdateAfterFilterChanged recomputes this value.
            IsAnalysableDataAvailable = Model.GroupingModel.Curves.Any();
            EvalItemSettingsPanelViewModel = new EvalItemSettingsPanelViewModel(
                FilterViewModel,
                DashboardViewModel,
                settingsPanelItemViewModels,
                Model.GuiState,
                IsAnalysableDataAvailable);

            // Keeps the window titles of all six dashboard panels in step with renames of the
            // evaluation item.
            ModelBase.ItemNameChanged += (sender, args) =>
            {
                DashboardFitDetailsViewModel.UpdateWindowTitle(Model.Name);
                DashboardKDChartViewModel.UpdateWindowTitle(Model.Name);
                DashboardOnOffRateChartViewModel.UpdateWindowTitle(Model.Name);
                DashboardResultTableViewModel.UpdateWindowTitle(Model.Name);
                DashboardSensorgramsViewModel.UpdateWindowTitle(Model.Name);
                DashboardThumbnailsViewModel.UpdateWindowTitle(Model.Name);
            };
        }

        /// <summary>
        /// Uses the affinity data labels of the shared on/off rate model and the shared marker
        /// assignments. Curve marker visibility is copied at creation; CurveMarkersVisible changes
        /// it later through ShowCurveMarkers.
        /// </summary>
        private DashboardKDChartViewModel CreateDashboardKdChartViewModel(KineticsAffinityModel model, AcceptanceModel acceptanceModel)
        {
            AffinityOnOffRateViewModel onOffViewModel = new AffinityOnOffRateViewModel(
                    model.OnOffRateModel,
                    model.OnOffRateModel.AffinityOnOffRateDataLabels,
                    model.OnOffMarkerAssignments,
                    model.SeriesSelection,
                    acceptanceModel,
                    ColorByViewModel,
                    model.GxPFeature,
                    model.SeriesModelProvider)
                {
                    IsCurveMarkersShown = model.IsCurveMarkersShown
                };
            return new DashboardKDChartViewModel(model.GuiState.KdChartDashboardGuiState, model.GuiState, onOffViewModel, Model.Name, _dialogHelp);
        }

        /// <summary>
        /// Mirrors the KD chart factory but uses the kinetics data labels of the same on/off rate
        /// model.
        /// </summary>
        private DashboardOnOffRateChartViewModel CreateDashboardOnOffRateChartViewModel(KineticsAffinityModel model, AcceptanceModel acceptanceModel)
        {
            KineticOnOffRateViewModel onOffViewModel = new KineticOnOffRateViewModel(
                model.OnOffRateModel,
                model.OnOffRateModel.KineticsOnOffRateDataLabels,
                model.OnOffMarkerAssignments,
                model.SeriesSelection,
                acceptanceModel,
                ColorByViewModel,
                model.GxPFeature,
                model.SeriesModelProvider)
            {
                IsCurveMarkersShown = model.IsCurveMarkersShown
            };
            return new DashboardOnOffRateChartViewModel(model.GuiState.OnOffChartDashboardGuiState, model.GuiState, onOffViewModel, Model.Name, _dialogHelp);
        }

        /// <summary>
        /// Each chart factory call is paired with the handler subscription for its markers or curve
        /// selection. The blank chart also subscribes to blank table marker events. The affinity
        /// marker assignment view model here is created collapsed; the sensorgrams panel shows its
        /// own for the same assignments.
        /// </summary>
        private DashboardFitDetailsViewModel CreateDashboardFitDetailsViewModel(KineticsAffinityModel model)
        {
            EvaluationCurveChartViewModel blankChart = ChartViewModelFactory.CreateBlankChartViewModel(Model);
            AddEventListenerForBlankMarkerAssignments();

            EvaluationCurveChartViewModel residualsChart = ChartViewModelFactory.CreateResidualChartViewModel(Model);
            AddEventListenerForResidualChart();

            AddEventListenerForSampleTableMarkerAssignments();
            AddEventListenerForSampleCurveSelectionChanged();
            EvaluationCurveChartViewModel sampleReferenceChart = ChartViewModelFactory.CreateReferenceChartViewModel(Model);
            AddEventListenerForReferenceChart();

            QualityControlViewModel quality = new QualityControlViewModel();

            MarkerAssignmentViewModel blankMarkerAssignment = new MarkerAssignmentViewModel(Model.BlanksChartMarkerAssignments, this, model.GxPFeature);
            MarkerAssignmentViewModel affinityMarkerAssignment = new MarkerAssignmentViewModel(model.AffinityChartMarkerAssignments, this, model.GxPFeature, Visibility.Collapsed);

            return new DashboardFitDetailsViewModel(
                model.GuiState.TableDashboardGuiState,
                model,
                blankChart,
                residualsChart,
                sampleReferenceChart,
                blankMarkerAssignment,
                affinityMarkerAssignment,
                quality,
                this,
                Model.Name,
                _dialogHelp,
                Model.FeatureAvailability);
        }

        /// <summary>
        /// The classification panel shares the acceptance model and gets the classification model
        /// built in the constructor.
        /// </summary>
        private DashboardClassificationViewModel CreateClassificationViewModel(
            KineticsAffinityModel model,
            AcceptanceModel acceptanceModel,
            ClassificationModel classificationModel)
        {
            return new DashboardClassificationViewModel(
                model.GuiState.ClassificationDashboardGuiState,
                Model.Name,
                _dialogHelp,
                classificationModel,
                acceptanceModel);
        }

        /// <summary>
        /// The sample chart and the affinity point chart each subscribe to their marker and exclude
        /// events as they are created. Expected-Rmax state and the curve synchronizer are shared
        /// with the thumbnails.
        /// </summary>
        private DashboardSensorgramsViewModel CreateDashboardSensorgramsViewModel(KineticsAffinityModel model)
        {
            EvaluationCurveChartViewModel sampleChart = ChartViewModelFactory.CreateSampleChartViewModel(Model);
            AddEventListenerForSampleChartMarkerAssignments();

            EvaluationPointChartViewModel affinityChart = ChartViewModelFactory.CreateAffinityChartViewModel(Model);
            AddEventListenerForAffinityChartMarkerAssignments();

            MarkerAssignmentViewModel affinityMarkerAssignment = new MarkerAssignmentViewModel(Model.AffinityChartMarkerAssignments, this, model.GxPFeature);

            return new DashboardSensorgramsViewModel(
                model.GuiState.ChartDashboardGuiState,
                model,
                sampleChart,
                affinityChart,
                affinityMarkerAssignment,
                this,
                Model.Name,
                _dialogHelp,
                Model.FeatureAvailability,
                _expectedRmaxViewModel,
                _showRmaxExpectedAndExtraCurvesSynchronizer);
        }

        /// <summary>
        /// Builds the inner ResultTableViewModel first, so that the _resultTableViewModel field is
        /// set before the dashboard wrapper takes it.
        /// </summary>
        private DashboardResultTableViewModel CreateDashboardResultTableViewModel(KineticsAffinityModel model, AcceptanceModel acceptanceModel)
        {
            CreateResultTableViewModel(acceptanceModel);

            return new DashboardResultTableViewModel(
                model.GuiState.ResultTableDashboardGuiState,
                model,
                _resultTableViewModel,
                AcceptanceStateSettingsViewModel,
                acceptanceModel,
                this,
                Model.Name,
                _dialogHelp,
                Model.SeriesModelProvider,
                Model.FeatureAvailability.IsResultTableTabsAvailable);
        }

        /// <summary>
        /// Besides creating the table, subscribes thumbnail sorting to the table's column sorters.
        /// This handler is removed again in Dispose.
        /// </summary>
        private void CreateResultTableViewModel(AcceptanceModel acceptanceModel)
        {
            _resultTableViewModel = new ResultTableViewModel(
                Model.SeriesSelection,
                Model.ResultTableModel,
                Model.OnOffMarkerAssignments,
                acceptanceModel,
                this,
                Model.GxPFeature,
                DialogService,
                Model.SeriesModelProvider,
                Model.FeatureAvailability.IsQualityPredictionColumnsAvailable);
            AddEventListenerForResultTableSortOrderChanged();
        }

        /// <summary>
        /// Maps each dashboard element identifier to an element that wraps one of the dashboard
        /// view models, with its own layout defaults. The classification element yields null when
        /// its panel feature is unavailable. Any identifier not listed here throws
        /// ArgumentException.
        /// </summary>
        protected override DashboardElementViewModel CreateDashboardElementViewModel(string dashboardElementIdentifier)
        {
            if (dashboardElementIdentifier == KineticsGuiStateModel.ThumbnailsDashboardElementId)
            {
                var thumbnailGuiDefaults = new DashboardElementGuiDefaults(0, 0, true, new GridLength(1.0, GridUnitType.Auto));
                var thumbnailElementViewModel = new DashboardElementViewModel(
                    KineticsGuiStateModel.ThumbnailsDashboardElementId,
                    DashboardElementType.Thumbnail,
                    thumbnailGuiDefaults,
                    DashboardThumbnailsViewModel);
                // IsThumbnailsVisible is a computed property, so this raises its change
                // notification whenever the thumbnail element's visibility changes.
                thumbnailElementViewModel.ItemOnIsVisibleChanged += (sender, args) =>
                {
                    this.RaisePropertyChanged(() => IsThumbnailsVisible);
                };
                return thumbnailElementViewModel;
            }

            if (dashboardElementIdentifier == KineticsGuiStateModel.ResultTableDashboardElementId)
            {
                var resultTableGuiDefaults = new DashboardElementGuiDefaults(1, 0, false, new GridLength(1.0, GridUnitType.Star));
                return new DashboardElementViewModel(
                    KineticsGuiStateModel.ResultTableDashboardElementId,
                    DashboardElementType.Table,
                    resultTableGuiDefaults,
                    DashboardResultTableViewModel);
            }

            if (dashboardElementIdentifier == KineticsGuiStateModel.KdChartDashboardElementId)
            {
                var kdChartGuiDefaults = new DashboardElementGuiDefaults(1, 1, false, new GridLength(1.0, GridUnitType.Star));
                var kdChartElementViewModel = new DashboardElementViewModel(
                    KineticsGuiStateModel.KdChartDashboardElementId,
                    DashboardElementType.Chart,
                    kdChartGuiDefaults,
                    DashboardKDChartViewModel);
                // The KD chart is refreshed only when its element becomes visible; hiding it costs
                // nothing.
                kdChartElementViewModel.ItemOnIsVisibleChanged += (sender, args) =>
                {
                    if (kdChartElementViewModel.IsVisible)
                    {
                        DashboardKDChartViewModel.UpdateAfterVisibilityChanged();
                    }
                };
                return kdChartElementViewModel;
            }

            if (dashboardElementIdentifier == KineticsGuiStateModel.OnOffRateChartDashboardElementId)
            {
                var onOffRateChartGuiDefaults = new DashboardElementGuiDefaults(1, 2, false, new GridLength(1.0, GridUnitType.Star));
                var onOffRateChartElementViewModel = new DashboardElementViewModel(
                    KineticsGuiStateModel.OnOffRateChartDashboardElementId,
                    DashboardElementType.Chart,
                    onOffRateChartGuiDefaults,
                    DashboardOnOffRateChartViewModel);
                // Same rule as the KD chart: the on/off rate chart refreshes only when its element
                // becomes visible.
                onOffRateChartElementViewModel.ItemOnIsVisibleChanged += (sender, args) =>
                {
                    if (onOffRateChartElementViewModel.IsVisible)
                    {
                        DashboardOnOffRateChartViewModel.UpdateAfterVisibilityChanged();
                    }
                };
                return onOffRateChartElementViewModel;
            }

            if (dashboardElementIdentifier == KineticsGuiStateModel.ChartDashboardElementId)
            {
                var chartGuiDefaults = new DashboardElementGuiDefaults(2, 0, true, new GridLength(1.0, GridUnitType.Star));
                return new DashboardElementViewModel(
                    KineticsGuiStateModel.ChartDashboardElementId,
                    DashboardElementType.Chart,
                    chartGuiDefaults,
                    DashboardSensorgramsViewModel);
            }

            if (dashboardElementIdentifier == KineticsGuiStateModel.TableDashboardElementId)
            {
                var tableGuiDefaults = new DashboardElementGuiDefaults(3, 0, true, new GridLength(1.0, GridUnitType.Star));
                return new DashboardElementViewModel(
                    KineticsGuiStateModel.TableDashboardElementId,
                    DashboardElementType.Table,
                    tableGuiDefaults,
                    DashboardFitDetailsViewModel);
            }

            if (dashboardElementIdentifier == KineticsGuiStateModel.ClassificationDashboardElementId)
            {
                // Without the classification feature there is no element for this identifier.
                if (!Model.FeatureAvailability.IsClassificationPanelAvailable)
                {
                    return null;
                }

                var classificationGuiDefaults = new DashboardElementGuiDefaults(1, 3, false, new GridLength(1.0, GridUnitType.Star));
                return new DashboardElementViewModel(
                    KineticsGuiStateModel.ClassificationDashboardElementId,
                    DashboardElementType.Classification,
                    classificationGuiDefaults,
                    ClassificationViewModel);
            }


            throw new ArgumentException("Unhandled dash board element identifier.", nameof(dashboardElementIdentifier));
        }

        private void UpdateChartCaptions()
        {
            DashboardSensorgramsViewModel.UpdateChartCaptions();
            DashboardFitDetailsViewModel.UpdateChartCaptions();
        }

        /// <summary>
        /// Feeds the grouping model with the filter's current curves right away, so the series
        /// built later start from filtered data.
        /// </summary>
        private void CreateFilterViewModel()
        {
            FilterViewModel = new CurveFilterViewModel(Model.CurveFilterModel, this, Model.GxPFeature);
            Model.GroupingModel.SetCurves(Model.CurveFilterModel.FilteredCurves);
        }

        private void CreateInjectionsViewModel()
        {
            // The injection selection can change the curves, so the grouping is fed the filtered
            // curves again after this view model exists.
            InjectionsViewModel = new InjectionsViewModel(Model.VariableInjections, Model.AllInjections, Model.VariableAndResponseInjections, "The injection to which the fit is done", this, Model.GxPFeature);
            Model.GroupingModel.SetCurves(Model.CurveFilterModel.FilteredCurves);
        }

        /// <summary>
        /// Takes the incremental path, so existing series and selections survive where possible,
        /// and then recomputes whether there is data to analyse.
        /// </summary>
        public override void UpdateAfterFilterChanged()
        {
            UpdateAtFilteredCurvesChanged();
            KineticsAffinityGroupingViewModel.UpdateAfterFilterChanged();
            IsAnalysableDataAvailable = Model.GroupingModel.Curves.Any();
        }

        /// <summary>
        /// The model first reacts to the new response injection, then series are fully rebuilt from
        /// the filtered curves.
        /// </summary>
        public override void UpdateAfterSelectedResponseChanged(InjectionTypeAndIndexAndSubInjectionModel oldValue)
        {
            Model.UpdateAtResponseInjectionChanged();
            UpdateAllFilteredCurves();
        }

        /// <summary>
        /// Same order as the response change: the model reacts first, then series are fully
        /// rebuilt.
        /// </summary>
        public override void UpdateAfterSelectedVariableChanged(InjectionTypeAndIndexAndSubInjectionModel oldValue)
        {
            Model.UpdateAtVariableInjectionChanged();
            UpdateAllFilteredCurves();
        }

        /// <summary>
        /// Full rebuild. Curves are regrouped, the thumbnail selection is cleared, the model and
        /// series are rebuilt, and an open Rmax dialog is refreshed. Clearing the selection is what
        /// separates this path from UpdateAtFilteredCurvesChanged.
        /// </summary>
        private void UpdateAllFilteredCurves()
        {
            Model.GroupingModel.SetCurves(Model.CurveFilterModel.FilteredCurves);
            DashboardThumbnailsViewModel.ClearSelections();
            Model.UpdateAtFilteredCurvesChanged();
            CreateSeriesAndUpdate();
            _rmaxLigandDecayDialogViewModel?.UpdateAfterExternalChanges();
        }

        /// <summary>
        /// Incremental rebuild after a filter change. Only new and changed groups get repopulated
        /// thumbnails, and the current selection is checked against the rebuilt series instead of
        /// being cleared.
        /// </summary>
        private void UpdateAtFilteredCurvesChanged()
        {
            // Shallow clones are taken before the series list is rebuilt, so the comparison below
            // sees the previous groups, not the rebuilt ones.
            List<ICurveGroupModel> oldGroups = Model.VisibleAndHiddenSeriesModels.Select(s => s.ShallowClone()).Cast<ICurveGroupModel>().ToList();

            Model.GroupingModel.SetCurves(Model.CurveFilterModel.FilteredCurves);
            Model.UpdateAtFilteredCurvesChanged();
            Model.CreateSeriesList();
            // Derived values are recomputed for the new series list before the series are compared
            // and shown.
            CalculateExpectedRmax();
            CalculateKdFittedRmaxDividedByKdConstantRmax();
            CalculateBaselineDifference();

            List<ICurveGroupModel> newGroups = Model.VisibleAndHiddenSeriesModels.Cast<ICurveGroupModel>().ToList();

            // GroupingUpdateStrategy compares the rebuilt series with the previous clones. The
            // third set is whatever old clones are in neither result.
            List<ICurveGroupModel> newGroupModels = GroupingUpdateStrategy.GetNewGroupModels(newGroups, oldGroups).ToList();
            List<ICurveGroupModel> changedGroupModels = GroupingUpdateStrategy.GetChangedGroupModels(newGroups, oldGroups).ToList();
            IEnumerable<ICurveGroupModel> removedGroupModels = oldGroups.Except(newGroupModels.Union(changedGroupModels));

            UpdateSeries(newGroupModels, changedGroupModels, removedGroupModels);
            _rmaxLigandDecayDialogViewModel?.UpdateAfterExternalChanges();
        }

        /// <summary>
        /// Rebuilds the series list and its derived values, then repopulates thumbnails and selects
        /// the first group if there is one. Grouping mode changes and the full rebuild path both
        /// use it.
        /// </summary>
        private void CreateSeriesAndUpdate()
        {
            Model.CreateSeriesList();
            CalculateExpectedRmax();
            CalculateKdFittedRmaxDividedByKdConstantRmax();
            CalculateBaselineDifference();
            DashboardResultTableViewModel.SeriesUpdated();
            ColorByViewModel.Update();
            DashboardThumbnailsViewModel.PopulateThumbnailsAndSelectFirstGroupIfAny();
            DashboardSensorgramsViewModel.UpdateFitMessageDisplay();
            FitModelsViewModel.UpdateFitModelNamesDisplay();
        }

        /// <summary>
        /// Each derived-value calculation is followed by a refresh of the machine-learning cells,
        /// because those cells show the recalculated values.
        /// </summary>
        private void CalculateExpectedRmax()
        {
            Model.CalculateExpectedRmax();
            DashboardResultTableViewModel.UpdateResultTableMachineLearningCells();
        }

        private void CalculateKdFittedRmaxDividedByKdConstantRmax()
        {
            Model.CalculateKdFittedRmaxDividedByKdConstantRmax();
            DashboardResultTableViewModel.UpdateResultTableMachineLearningCells();
        }

        private void CalculateBaselineDifference()
        {
            Model.CalculateBaselineDifference();
            DashboardResultTableViewModel.UpdateResultTableMachineLearningCells();
        }

        /// <summary>
        /// The third set is passed to Model.ReplaceWithSeries. Selections are then checked against
        /// the current list, visible and hidden, before the table, colours and rate charts update.
        /// Thumbnails are repopulated only for the new and changed groups.
        /// </summary>
        private void UpdateSeries(
            IEnumerable<ICurveGroupModel> newGroups,
            IEnumerable<ICurveGroupModel> changedGroups,
            IEnumerable<ICurveGroupModel> groupsToKeep)
        {
            Model.ReplaceWithSeries(groupsToKeep.Cast<SeriesModel>().ToList());
            Model.SeriesSelection.UpdateSelections(Model.VisibleAndHiddenSeriesModels.ToList().AsReadOnly());
            DashboardResultTableViewModel.SeriesUpdated();
            ColorByViewModel.Update();
            DashboardOnOffRateChartViewModel.Update();
            DashboardKDChartViewModel.Update();
            List<SeriesModel> newGroupModels = newGroups.Cast<SeriesModel>().ToList();
            List<SeriesModel> changedGroupModels = changedGroups.Cast<SeriesModel>().ToList();
            DashboardThumbnailsViewModel.PopulateThumbnails(newGroupModels, changedGroupModels);
            UpdateWorkspace();
            DashboardResultTableViewModel.SelectionUpdated();
            DashboardSensorgramsViewModel.UpdateFitMessageDisplay();
            FitModelsViewModel.UpdateFitModelNamesDisplay();
        }

        public void ThumbnailTypeChanged()
        {
            UpdateChartCaptions();
        }

        /// <summary>
        /// After the log scale flips, the charts are redrawn and the curve selection is pushed back
        /// into the model's sample curves.
        /// </summary>
        public void ThumbnailLogScaleChanged()
        {
            DashboardSensorgramsViewModel.ThumbnailLogScaleChanged();
            UpdateCharts();
            SynchronizeSelectionFromModelToView();
        }

        /// <summary>
        /// Refreshes the series that contain any changed curve, together with the series whose fits
        /// the model discarded; Distinct makes a series that appears in both lists refresh once.
        /// </summary>
        public override void UpdateMarkersForExternalChanges(IReadOnlyList<ICurveModel> changedExcludeAndCurveMarkerCurves)
        {
            IEnumerable<SeriesModel> modifiedSeries = Model.VisibleAndHiddenSeriesModels.Where(s => s.HasAnyOfCurves(changedExcludeAndCurveMarkerCurves));

            UpdateWorkspaceAndThumbnails(modifiedSeries.Concat(Model.SeriesWithDiscardedFits).Distinct());

            UpdateClassificationForExternalChanges();

            // Every series whose acceptance state the model changed gets one audit entry, even if
            // the model listed it twice.
            foreach (SeriesModel s in Model.SeriesWithModifiedAcceptanceStates.Distinct())
            {
                UpdateAcceptanceStateForSeries(s);
            }
            // Cleared only after both lists were read, so the next external change starts from
            // empty lists.
            Model.ClearSeriesWithDiscardedFitsAndModifiedAcceptanceStates();
        }

        /// <summary>
        /// Runs only when the classification panel exists and no series, visible or hidden, has any
        /// classification assigned. The result table filter is then reset and every series gets a
        /// classification refresh.
        /// </summary>
        private void UpdateClassificationForExternalChanges()
        {
            if (!Model.FeatureAvailability.IsClassificationPanelAvailable || AllSeriesModels.Any(s => s.MachineLearning.Classifications.AnyAssigned))
                return;

            DashboardResultTableViewModel.ResetFilter();
            DashboardResultTableViewModel.ClassificationUpdated(AllSeriesModels.ToList());
            DashboardThumbnailsViewModel.UpdateAtClassificationChanged();
            MachineLearningViewModel.UpdateAfterClassificationsChange();
        }

        /// <summary>
        /// The model applies the exclude changes first; the Rmax ligand decay adjustment is then
        /// recalculated only if positive controls are involved.
        /// </summary>
        public override void UpdateExcludeForExternalChanges(IReadOnlyList<ICurveModel> changedExcludeAndCurveMarkerCurves)
        {
            Model.UpdateResultForCurveExcludeChanges(changedExcludeAndCurveMarkerCurves);
            UpdateRMaxLigandDecayAfterExternalChange(changedExcludeAndCurveMarkerCurves);
        }

        private void UpdateRMaxLigandDecayAfterExternalChange(IReadOnlyList<ICurveModel> changedExcludeAndCurveMarkerCurves)
        {
            // All returns true on an empty sequence, so changes with no report points return
            // early. Example: report points that are all of other control types skip the
            // recalculation, while a single positive control among them triggers it.
            if (AdjustedModelBase.ExtractReportPointsFromCurves(changedExcludeAndCurveMarkerCurves, AdjustmentResponseType.RelativeResponse, Model.ReferenceCurveProvider)
                    .All(r => r.ControlType != ReportPointControlType.PositiveControl))
                return;

            Model.CalculateAdjustmentForRmaxLigandDecay();
            _rmaxLigandDecayDialogViewModel?.UpdateAfterExternalChanges();
            // An empty exception list makes ApplyConstantRmaxControl act on every series.
            ApplyConstantRmaxControl(new List<SeriesModel>());
        }

        /// <summary>
        /// External marker definition edits require the marker lists of the sensorgrams and fit
        /// details panels to be built again.
        /// </summary>
        public override void UpdateMarkerDefinitionsForExternalChanges()
        {
            DashboardSensorgramsViewModel.RecreateMarkersList();
            DashboardFitDetailsViewModel.RecreateMarkersList();
        }

        /// <summary>
        /// Subscribed to AllSelectionsChanged in the constructor: rebuilds the workspace for the
        /// new last selected series and moves the selection markers in both rate charts and the
        /// table.
        /// </summary>
        private void UpdateAllSeriesSelectionChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
        {
            UpdateWorkspace();
            DashboardOnOffRateChartViewModel.SelectionUpdated();
            DashboardKDChartViewModel.SelectionUpdated();
            DashboardResultTableViewModel.SelectionUpdated();
        }

        public override void UpdateSelections()
        {
            DashboardThumbnailsViewModel.UpdateSelections();
        }

        public override void UpdateDatabaseQueries()
        {
            MachineLearningViewModel.UpdateDatabaseQueries();
        }

        /// <summary>
        /// Central refresh. The last selected series view model is rebuilt first because charts,
        /// fit details and initial values read it. The selection is pushed back into the model's
        /// sample curves last, after the charts have been cleared and filled again.
        /// </summary>
        private void UpdateWorkspace()
        {
            UpdateLastSelectedSeriesViewModel();

            BlankSettingsViewModel.UpdateBlankSubtractionSettings();
            FitModelsViewModel.UpdateWorkspace();

            UpdateCharts();
            DashboardFitDetailsViewModel.UpdateFitDetailsTables();
            DashboardFitDetailsViewModel.UpdateQualityControl();
            InitialValuesViewModel.UpdateInitialValueTable();

            FitModelsViewModel.UpdateUi();
            KineticsAffinityModeSelectionViewModel.TotalUiRefresh();

            BlankSettingsViewModel.IsFitModelsEnabledRefresh();
            DashboardThumbnailsViewModel.UpdateUi();
            UpdateSelectedSeriesCountDisplay();

            DashboardSensorgramsViewModel.UpdateUi();
            FitModelsViewModel.UpdateFitModelNamesDisplay();
            MachineLearningViewModel.MachineLearningSettingsViewModel.UpdateProperties();
            SynchronizeSelectionFromModelToView();
        }

        /// <summary>
        /// With no last selected series there are no sample curves to reselect.
        /// </summary>
        private void SynchronizeSelectionFromModelToView()
        {
            if (LastSelectedSeriesModel != null)
            {
                Model.SampleCurves.UpdateSelection();
            }
        }

        /// <summary>
        /// Like UpdateWorkspaceAndThumbnails, but every thumbnail is redrawn, which suits changes
        /// that affect every series.
        /// </summary>
        public void UpdateWorkspaceAndAllThumbnails()
        {
            UpdateWorkspace();
            ColorByViewModel.Update();
            DashboardOnOffRateChartViewModel.UpdateOnOffRate();
            DashboardKDChartViewModel.UpdateOnOffRate();
            DashboardThumbnailsViewModel.UpdateAllThumbnails();
        }

        /// <summary>
        /// The input is materialized once at the start, because callers pass Where queries over
        /// model state and the workspace refresh runs before the thumbnails read the list.
        /// </summary>
        public void UpdateWorkspaceAndThumbnails(IEnumerable<SeriesModel> changedSeriesModels)
        {
            List<SeriesModel> changed = changedSeriesModels.ToList();

            UpdateWorkspace();
            ColorByViewModel.Update();
            DashboardOnOffRateChartViewModel.UpdateOnOffRate();
            DashboardKDChartViewModel.UpdateOnOffRate();
            DashboardThumbnailsViewModel.UpdateThumbnails(changed);
            ClassificationViewModel.UpdateAll();
        }

        /// <summary>
        /// Used when the changed series may no longer fit the thumbnails' current scale.
        /// </summary>
        public void UpdateWorkspaceAndThumbnailsAndRescaleIfNeeded(IEnumerable<SeriesModel> changedSeriesModels)
        {
            UpdateWorkspaceAndThumbnails(changedSeriesModels);
            DashboardThumbnailsViewModel.RescaleIfNeeded();
        }

        /// <summary>
        /// The view model is reset to null first and then created fresh for the current last
        /// selected series. With no such series, the blank subtraction view model is also cleared,
        /// so the blank settings panel shows nothing.
        /// </summary>
        private void UpdateLastSelectedSeriesViewModel()
        {
            LastSelectedSeriesViewModel = null;

            if (LastSelectedSeriesModel != null)
            {
                LastSelectedSeriesViewModel = DashboardThumbnailsViewModel.CreateSeriesViewModel(LastSelectedSeriesModel);
            }
            else
            {
                BlankSettingsViewModel.KineticsAffinityBlankSubtractionViewModel = null;
            }
        }

        /// <summary>
        /// Both panels are cleared first. With no last selected series view model, only captions
        /// are updated, so the charts stay empty. Otherwise the model prepares drawing data, fit
        /// details are filled first because the sensorgrams panel takes its residuals and reference
        /// charts, and those two charts zoom out unless the user has zoomed.
        /// </summary>
        public void UpdateCharts()
        {
            DashboardSensorgramsViewModel.ClearCharts();
            DashboardFitDetailsViewModel.ClearCharts();

            SeriesViewModel seriesModel = LastSelectedSeriesViewModel;
            if (seriesModel == null)
            {
                UpdateChartCaptions();
                return;
            }

            Model.DoBeforeDrawing();
            DashboardFitDetailsViewModel.PopulateCharts();
            DashboardSensorgramsViewModel.PopulateCharts(seriesModel, DashboardFitDetailsViewModel.ResidualsChartViewModel, DashboardFitDetailsViewModel.ReferencesChartViewModel);
            UpdateChartCaptions();

            DashboardFitDetailsViewModel.ResidualsChartViewModel.ChartSettings.ZoomOutIfNotZoomed();
            DashboardFitDetailsViewModel.ReferencesChartViewModel.ChartSettings.ZoomOutIfNotZoomed();
        }

        /// <summary>
        /// Thumbnails always take the new scale. The main charts are redrawn only when thumbnails
        /// are not of the Kinetics type.
        /// </summary>
        public void IsAffinityXAxisLogarithmicScaleChanged(bool value)
        {
            DashboardThumbnailsViewModel.SetAffinityXAxisLogarithmicScale(value);
            if (Model.ThumbnailSettings.ThumbnailType == ThumbnailType.Kinetics)
            {
                return;
            }

            UpdateCharts();
            SynchronizeSelectionFromModelToView();
        }

        /// <summary>
        /// Guarded by the model's last selected series but works on LastSelectedSeriesViewModel, so
        /// it depends on UpdateLastSelectedSeriesViewModel having run for the current selection.
        /// </summary>
        private void UpdateInitialValueTableWithNewModel()
        {
            if (LastSelectedSeriesModel != null)
            {
                LastSelectedSeriesViewModel.CurrentFitModelViewModels.ToList().ForEach(fitModelViewModel => fitModelViewModel.UpdateInitialValueTable());
            }
        }

        public void InitialValueUpdated()
        {
            FitModelsViewModel.InitialValueUpdated();
        }

        public bool CheckInitialValueCorrectness()
        {
            return InitialValuesViewModel.CheckInitialValueCorrectness();
        }

        /// <summary>
        /// Picks one of three fixed help pages from LeastCommonPurpose. Affinity is also the
        /// fallback, so a mix of purposes gets the affinity page.
        /// </summary>
        public string HelpTopic
        {
            get
            {
                switch (LeastCommonPurpose())
                {
                    case KineticsAffinityPurpose.Kinetics:
                        return "GUID-E1E791EF-8195-4227-AF8E-FDA23918E09C.html";
                    case KineticsAffinityPurpose.KineticsAffinity:
                        return "GUID-72DE487D-F604-45C5-99A2-EA6F2519A49E.html";
                    default:
                        return "GUID-AA66B7FE-0A61-4DDE-86DB-8F0F13E76FFE.html";
                }
            }
        }

        /// <summary>
        /// Builds a new context on each read; LeastCommonPurpose may be evaluated twice when the
        /// first comparison fails.
        /// </summary>
        private IHelpContext HelpContext =>
            new EvaluationHelpContext(LeastCommonPurpose() == KineticsAffinityPurpose.Kinetics ? HelpPages.EvaluationKinetics
                : LeastCommonPurpose() == KineticsAffinityPurpose.KineticsAffinity ? HelpPages.EvaluationKineticsAffinity : HelpPages.EvaluationAffinity);

        /// <summary>
        /// Applies the constant Rmax control to all series, visible and hidden, except the listed
        /// ones. The refresh then covers every editable series, including ones outside the
        /// exclusion list that were not applied to.
        /// </summary>
        public void ApplyConstantRmaxControl(List<SeriesModel> exceptSeriesModels)
        {
            Model.ApplyConstantRmaxControl(AllSeriesModels.Except(exceptSeriesModels));
            IEnumerable<SeriesModel> updatedSeries = AllSeriesModels.Where(s =>
                AcceptanceStateHelper.IsSeriesEditable(s.AcceptanceState));
            UpdateWorkspaceAndThumbnails(updatedSeries);
            DashboardResultTableViewModel.UpdateAtConstantRmaxUpdated();
        }

        /// <summary>
        /// The adjustment is recalculated and constant Rmax applied to all series only when the
        /// dialog closed with a true result. The close handler is always detached and the dialog
        /// content cleared. The marker handlers stay attached until the next dialog opens or
        /// Dispose runs.
        /// </summary>
        private void RmaxLigandDecayDialogViewModelOnRequestClosed(object sender, EventArgs eventArgs)
        {
            if (_rmaxLigandDecayDialogViewModel.DialogResult)
            {
                Model.CalculateAdjustmentForRmaxLigandDecay();
                ApplyConstantRmaxControl(new List<SeriesModel>());
                FitModelsViewModel.RmaxLigandDecayDialogClosed();
            }

            _rmaxLigandDecayDialogViewModel.RequestClosed -= RmaxLigandDecayDialogViewModelOnRequestClosed;
            DialogContent = null;
        }

        /// <summary>
        /// Returns Kinetics when every series is Kinetics, KineticsAffinity when every series is
        /// KineticsAffinity, and Affinity otherwise. With no series, All is true, so the result is
        /// Kinetics. Example: one Kinetics and one KineticsAffinity series give Affinity.
        /// </summary>
        public KineticsAffinityPurpose LeastCommonPurpose()
        {
            if (Model.VisibleAndHiddenSeriesModels.All(s => s.KineticsAffinityPurpose == KineticsAffinityPurpose.Kinetics))
            {
                return KineticsAffinityPurpose.Kinetics;
            }

            if (Model.VisibleAndHiddenSeriesModels.All(s => s.KineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity))
            {
                return KineticsAffinityPurpose.KineticsAffinity;
            }

            return KineticsAffinityPurpose.Affinity;
        }

        public void FitModelUpdated()
        {
            DashboardResultTableViewModel.UpdateResultTableFitCells();
        }

        /// <summary>
        /// Keeps only selected series that are neither accepted nor rejected, copied into a
        /// read-only list. Example: three selected series, one of them accepted, give a list of
        /// two.
        /// </summary>
        public ReadOnlyCollection<SeriesModel> GetSeriesForRecalculation()
        {
            return SelectedSeriesModels.Where(s => AcceptanceStateHelper.IsSeriesEditable(s.AcceptanceState)).ToList().AsReadOnly();
        }

        public void UpdateAtInitialValueChangedForKdFittedRmaxDividedByKdConstantRmax(ReadOnlyCollection<SeriesModel> seriesForRecalculation)
        {
            DashboardResultTableViewModel.UpdateKdFittedRmaxDividedByKdConstantRmaxCells(seriesForRecalculation);
        }

        /// <summary>
        /// Refresh after an initial value edit. It rebuilds the last selected series view model and
        /// charts, the parameter and quality tables, fit cells, enable states, counts and colours,
        /// and finally redraws the thumbnails of the recalculated series.
        /// </summary>
        public void UpdateAtInitialValueChanged(ReadOnlyCollection<SeriesModel> seriesForRecalculation)
        {
            UpdateLastSelectedSeriesViewModel();
            UpdateCharts();
            DashboardFitDetailsViewModel.UpdateParameterTable();
            DashboardFitDetailsViewModel.UpdateQualityControl();
            DashboardResultTableViewModel.UpdateResultTableFitting();

            FitModelsViewModel.UpdateAtInitialValueChanged();
            DashboardThumbnailsViewModel.UpdateAcceptAndRejectCommandsCanExecuteState();
            KineticsAffinityModeSelectionViewModel.IsFitModelsEnabledRefresh();
            BlankSettingsViewModel.IsFitModelsEnabledRefresh();
            UpdateSelectedSeriesCountDisplay();

            DashboardSensorgramsViewModel.UpdateAtInitialValueChanged();
            ColorByViewModel.Update();
            DashboardOnOffRateChartViewModel.UpdateOnOffRate();
            DashboardKDChartViewModel.UpdateOnOffRate();
            SynchronizeSelectionFromModelToView();
            DashboardThumbnailsViewModel.UpdateThumbnails(seriesForRecalculation);
        }

        /// <summary>
        /// Fits only the editable selected series that still require a fit, and writes the audit
        /// log after the fits finish. As an async void method, it cannot be awaited by its callers.
        /// </summary>
        public async void FitAllOrSelectedSeries()
        {
            ReadOnlyCollection<SeriesModel> seriesForFitCalculation = GetSeriesForRecalculation().Where(s => s.IsAnyFitRequired).ToList().AsReadOnly();
            await FitSeries(seriesForFitCalculation);
            LogPerformedFit(seriesForFitCalculation);
        }

        /// <summary>
        /// The parallel runner fits the given series under the progress service; the table values
        /// and workspace refresh run after every fit has finished.
        /// </summary>
        private async Task FitSeries(ReadOnlyCollection<SeriesModel> seriesModels)
        {
            await new ParallelFitRunner(ProgressService).FitSeries(seriesModels);
            DashboardResultTableViewModel.SeriesValuesUpdated(seriesModels);
            UpdateWorkspaceAndThumbnails(seriesModels);
        }

        /// <summary>
        /// Logs a series only if it ended with a kinetics or affinity fit, so series whose fit
        /// produced no result add no entry.
        /// </summary>
        private void LogPerformedFit(ReadOnlyCollection<SeriesModel> seriesModels)
        {
            foreach (SeriesModel series in seriesModels)
            {
                if (series.FitExistsKinetics || series.FitExistsAffinity)
                {
                    string groupName = DashboardThumbnailsViewModel.SeriesName(series);
                    string message = string.Format(CultureInfo.CurrentCulture, "Series '{0}' was fitted", groupName);
                    message = Model.EvaluationItemAuditTrailLogger.AppendEvalItemName(message);
                    Model.EvaluationItemAuditTrailLogger.AddLogEntry(message);
                }
            }
        }

        /// <summary>
        /// Copies the blank subtraction settings of the last selected series to every editable
        /// selected series. It reads LastSelectedSeriesModel without a null check, so a series must
        /// be selected.
        /// </summary>
        public void SelectedBlankDefinitionChanged()
        {
            ReadOnlyCollection<SeriesModel> seriesForRecalculation = GetSeriesForRecalculation();
            KineticsAffinityModel.ApplyBlankSubtractionSettings(seriesForRecalculation, LastSelectedSeriesModel.BlankSubtractionSettings);
            UpdateWorkspaceAndThumbnails(seriesForRecalculation);
            DashboardResultTableViewModel.UpdateResultTableFitCells();
        }

        /// <summary>
        /// Shared by every marker assignment this view model subscribes to. The model reports which
        /// series the changed curves affect, and only those series are redrawn.
        /// </summary>
        public void MarkersUpdatedHandler(object sender, CurveMarkerUpdateEventArgs e)
        {
            IEnumerable<SeriesModel> modifiedSeries = Model.UpdateAfterCurveMarkerChanged(e.ChangedCurves);
            UpdateWorkspaceAndThumbnails(modifiedSeries);
            DashboardResultTableViewModel.MarkersUpdated(e.ChangedCurves);
        }

        /// <summary>
        /// The model processes every exclude change. When the change was not applied, only the
        /// curve selection is restored. Otherwise the affected series, the fit and Kd ratio cells,
        /// and the machine-learning panel are refreshed.
        /// </summary>
        public void CurveExcludeHandler(object sender, CurveMarkerUpdateEventArgs e)
        {
            List<SeriesModel> changedSeries = Model.UpdateAfterExcludeCurveChanged(e.ChangedCurves, e.Applied).ToList();

            if (!e.Applied)
            {
                SynchronizeSelectionFromModelToView();
                return;
            }

            UpdateWorkspaceAndThumbnails(changedSeries);
            DashboardResultTableViewModel.UpdateResultTableFitCells();
            DashboardResultTableViewModel.UpdateKdFittedRmaxDividedByKdConstantRmaxCells(changedSeries.AsReadOnly());
            MachineLearningViewModel.UpdateAfterClassificationsChange();
        }

        /// <summary>
        /// Sample curve selection updates both panels, then the sensorgrams' selected sample list,
        /// then the model.
        /// </summary>
        private void SampleCurvesSelectionChanged(object sender, EventArgs e)
        {
            DashboardSensorgramsViewModel.UpdateSelectionChanged();
            DashboardFitDetailsViewModel.UpdateSelectionChanged();
            UpdateSelectedSampleCurves(sender);
            Model.UpdateAfterSampleCurvesSelectionChanged();
        }

        /// <summary>
        /// Residual and reference charts skip the panel selection updates that the sample curve
        /// handler runs first.
        /// </summary>
        public void ResidualCurvesSelectionChanged(object sender, EventArgs e)
        {
            UpdateSelectedSampleCurves(sender);
            Model.UpdateAfterResidualCurvesSelectionChanged();
        }

        public void ReferenceCurvesSelectionChanged(object sender, EventArgs e)
        {
            UpdateSelectedSampleCurves(sender);
            Model.UpdateAfterReferenceCurvesSelectionChanged();
        }

        /// <summary>
        /// Matches the sender's selected curves to the sample curves of the last selected series by
        /// CurveKey. Example: samples s1, s2 and s3 with a selection holding s2's key give s2. The
        /// assigned query is deferred, so it reads the current selection each time it is
        /// enumerated. A sender that is not SelectableCurves throws InvalidCastException.
        /// </summary>
        private void UpdateSelectedSampleCurves(object sender)
        {
            if (LastSelectedSeriesModel == null)
                return;

            SelectableCurves selectableCurves = (SelectableCurves)sender;
            DashboardSensorgramsViewModel.SelectedSampleCurves = LastSelectedSeriesModel.SampleCurves
                .SelectMany(sample => selectableCurves.Selected, (sample, selectedSample) => new { sample, selectedSample })
                .Where(a => a.sample.CurveKey.Equals(a.selectedSample.CurveKey))
                .Select(a => a.sample);

            DashboardFitDetailsViewModel.UpdateBlanks();
            DashboardSensorgramsViewModel.UpdateSampleChartRanges();
        }

        /// <summary>
        /// Both settings panels show how many selected series an edit would affect.
        /// </summary>
        private void UpdateSelectedSeriesCountDisplay()
        {
            InitialValuesViewModel.UpdateSelectedSeriesCountDisplay();
            FitModelsViewModel.UpdateSelectedSeriesCountDisplay();
        }

        /// <summary>
        /// Variable edits can change the injection lists, so the injections panel updates before
        /// the full rebuild.
        /// </summary>
        public override void UpdatePendingVariableEditsItemSpecific()
        {
            InjectionsViewModel.UpdateVariableAndResponseInjections(Model.VariableInjections, Model.AllInjections);
            UpdateAllFilteredCurves();
        }

        public override void UpdatePendingReportPointEditsItemSpecific()
        {
            UpdateAllFilteredCurves();
        }

        /// <summary>
        /// Run property edits are handled exactly like variable edits.
        /// </summary>
        public override void UpdatePendingRunPropertiesEditsItemSpecific()
        {
            UpdatePendingVariableEditsItemSpecific();
        }

        /// <summary>
        /// A major change refreshes the injection lists and rebuilds everything from the filtered
        /// curves.
        /// </summary>
        public override void UpdatePendingMajorChangeItemSpecific()
        {
            InjectionsViewModel.UpdateVariableAndResponseInjections(Model.VariableInjections, Model.AllInjections);
            UpdateAllFilteredCurves();
        }

        public void VisibleAcceptanceStateChanged()
        {
            SeriesVisibilityChanged();
        }

        public void VisibleClassificationsChanged()
        {
            SeriesVisibilityChanged();
        }

        /// <summary>
        /// The visibility filters for rejected, accepted or classified series affect the table,
        /// colours, both rate charts and thumbnails together.
        /// </summary>
        private void SeriesVisibilityChanged()
        {
            DashboardResultTableViewModel.SeriesVisibilityChanged();
            ColorByViewModel.Update();
            DashboardOnOffRateChartViewModel.SeriesVisibilityChanged();
            DashboardKDChartViewModel.SeriesVisibilityChanged();
            DashboardThumbnailsViewModel.SeriesVisibilityChanged();
        }

        /// <summary>
        /// The &amp;= only ever turns the setting off: with true and a disallowed model it becomes
        /// false; when already false it stays false; allowed leaves it unchanged.
        /// </summary>
        private void SetUseMachineLearningToFalseIfNotAllowed()
        {
            MachineLearningViewModel.MachineLearningSettingsViewModel.UseMachineLearning &= Model.IsMachineLearningAllowed;
        }

        /// <summary>
        /// Export images are built from the same selection, result table sort order and curve
        /// synchronizer as the screen, so exported thumbnails follow the displayed order.
        /// </summary>
        public override IImageViewModelCollection CreateImageViewModelCollection(ThumbnailChartSize chartSize, bool isExcludedDataShown, IDictionary<string, int> groupKeyToNumberMap)
        {
            return new KineticsAffinityImageViewModelCollection(
                Model,
                chartSize,
                Model.SeriesSelection,
                DashboardResultTableViewModel.TableColumnSorters,
                isExcludedDataShown,
                groupKeyToNumberMap,
                DashboardThumbnailsViewModel,
                null,
                Model.SeriesModelProvider,
                _showRmaxExpectedAndExtraCurvesSynchronizer);
        }

        public bool IsExcludedDataShown => Model.IsExcludedDataShown;

        /// <summary>
        /// Does nothing when the value is unchanged. Otherwise it stores the new value and redraws
        /// only series with at least one excluded sample curve, since no other series look
        /// different.
        /// </summary>
        public void ExcludedDataVisible(bool value)
        {
            if (Model.IsExcludedDataShown == value)
                return;

            Model.IsExcludedDataShown = value;
            IEnumerable<SeriesModel> modifiedSeries = Model.VisibleAndHiddenSeriesModels.Where(s => s.SampleCurves.Any(
                    c => c.Markers.Excluded));
            UpdateWorkspaceAndThumbnails(modifiedSeries);
            DashboardSensorgramsViewModel.ExcludeDataUpdated();
            DashboardFitDetailsViewModel.ExcludeDataUpdated();
        }

        public bool IsCurveMarkersShown => Model.IsCurveMarkersShown;

        public RmaxLigandDecayDialogViewModel RmaxLigandDecayDialogViewModel => _rmaxLigandDecayDialogViewModel;

        /// <summary>
        /// Does nothing when the value is unchanged. Otherwise both rate charts toggle their
        /// markers and only series with an included sample curve carrying a marker are redrawn.
        /// </summary>
        public void CurveMarkersVisible(bool value)
        {
            if (Model.IsCurveMarkersShown == value)
                return;

            Model.IsCurveMarkersShown = value;
            DashboardOnOffRateChartViewModel.ShowCurveMarkers();
            DashboardKDChartViewModel.ShowCurveMarkers();
            IEnumerable<SeriesModel> modifiedSeries = Model.VisibleAndHiddenSeriesModels.Where(s => s.SampleCurves.Any(
                c => c.Markers.Included && c.Markers.HasCurveAnyMarker()));
            UpdateWorkspaceAndThumbnails(modifiedSeries);
            DashboardSensorgramsViewModel.CurveMarkersUpdated();
            DashboardFitDetailsViewModel.CurveMarkersUpdated();
        }

        /// <summary>
        /// The result table column choice decides which data label sources the rate charts use.
        /// </summary>
        public void ShownColumnsChanged()
        {
            DashboardOnOffRateChartViewModel.UpdateDataLabelSources();
            DashboardKDChartViewModel.UpdateDataLabelSources();
        }

        private void ResultTableSortOrderChanged(object o, EventArgs eventArgs)
        {
            DashboardThumbnailsViewModel.UpdateSorting();
        }

        /// <summary>
        /// Null-conditional because ColorByViewModel receives this view model and is updated before
        /// the rate chart view models exist.
        /// </summary>
        public void UpdateAfterColorChanged()
        {
            DashboardOnOffRateChartViewModel?.UpdateAfterColorChanged();
            DashboardKDChartViewModel?.UpdateAfterColorChanged();
        }

        /// <summary>
        /// Returns false while the chart view model is null, which avoids reading a panel the
        /// constructor has not created yet.
        /// </summary>
        public bool IsAffinityVisible(SeriesModel series) => DashboardKDChartViewModel?.AffinityOnOffRateViewModel.IsVisible(series) ?? false;

        public bool IsKineticVisible(SeriesModel series) => DashboardOnOffRateChartViewModel?.KineticOnOffRateViewModel.IsVisible(series) ?? false;

        /// <summary>
        /// Regrouping rebuilds series without clearing the thumbnail selection or resetting the
        /// curve filter first.
        /// </summary>
        public void GroupingModeChanged()
        {
            CreateSeriesAndUpdate();
        }

        public bool MachineLearningAllowed
        {
            get
            {
                return Model.IsMachineLearningAllowed;
            }
        }

        /// <summary>
        /// Empty when prediction is allowed; otherwise it explains the mode and model settings that
        /// enable prediction.
        /// </summary>
        public string MachineLearningDisallowedTooltip
        {
            get
            {
                if (Model.IsMachineLearningAllowed)
                    return string.Empty;

                return "To enable prediction set mode to Affinity and all series to Steady state affinity in the current item or a cloned item";
            }
        }

        /// <summary>
        /// Each Add method subscribes both handlers to one source and has a matching Remove method,
        /// and Dispose calls every Remove. A new subscription source therefore needs both a new
        /// pair and a call in Dispose.
        /// </summary>
        private void AddEventListenerForSampleChartMarkerAssignments()
        {
            Model.SampleChartMarkerAssignments.MarkersUpdated += MarkersUpdatedHandler;
            Model.SampleChartMarkerAssignments.ExcludeUpdated += CurveExcludeHandler;
        }

        private void RemoveEventListenerForSampleChartMarkerAssignments()
        {
            Model.SampleChartMarkerAssignments.MarkersUpdated -= MarkersUpdatedHandler;
            Model.SampleChartMarkerAssignments.ExcludeUpdated -= CurveExcludeHandler;
        }

        private void AddEventListenerForAffinityChartMarkerAssignments()
        {
            Model.AffinityChartMarkerAssignments.MarkersUpdated += MarkersUpdatedHandler;
            Model.AffinityChartMarkerAssignments.ExcludeUpdated += CurveExcludeHandler;
        }

        private void RemoveEventListenerForAffinityChartMarkerAssignments()
        {
            Model.AffinityChartMarkerAssignments.MarkersUpdated -= MarkersUpdatedHandler;
            Model.AffinityChartMarkerAssignments.ExcludeUpdated -= CurveExcludeHandler;
        }

        private void AddEventListenerForSampleTableMarkerAssignments()
        {
            Model.SampleTableMarkerAssignments.MarkersUpdated += MarkersUpdatedHandler;
            Model.SampleTableMarkerAssignments.ExcludeUpdated += CurveExcludeHandler;
        }

        private void RemoveEventListenerForSampleTableMarkerAssignments()
        {
            Model.SampleTableMarkerAssignments.MarkersUpdated -= MarkersUpdatedHandler;
            Model.SampleTableMarkerAssignments.ExcludeUpdated -= CurveExcludeHandler;
        }

        /// <summary>
        /// Residual and reference charts also subscribe to curve selection, which updates the
        /// selected sample curves.
        /// </summary>
        private void AddEventListenerForResidualChart()
        {
            Model.ResidualsChartMarkerAssignments.MarkersUpdated += MarkersUpdatedHandler;
            Model.ResidualsChartMarkerAssignments.ExcludeUpdated += CurveExcludeHandler;
            Model.ResidualsChartCurves.SelectionChanged += ResidualCurvesSelectionChanged;
        }

        private void RemoveEventListenerForResidualChart()
        {
            Model.ResidualsChartMarkerAssignments.MarkersUpdated -= MarkersUpdatedHandler;
            Model.ResidualsChartMarkerAssignments.ExcludeUpdated -= CurveExcludeHandler;
            Model.ResidualsChartCurves.SelectionChanged -= ResidualCurvesSelectionChanged;
        }

        private void AddEventListenerForReferenceChart()
        {
            Model.ReferencesChartMarkerAssignments.MarkersUpdated += MarkersUpdatedHandler;
            Model.ReferencesChartMarkerAssignments.ExcludeUpdated += CurveExcludeHandler;
            Model.ReferencesChartCurves.SelectionChanged += ReferenceCurvesSelectionChanged;
        }

        private void RemoveEventListenerForReferenceChart()
        {
            Model.ReferencesChartMarkerAssignments.MarkersUpdated -= MarkersUpdatedHandler;
            Model.ReferencesChartMarkerAssignments.ExcludeUpdated -= CurveExcludeHandler;
            Model.ReferencesChartCurves.SelectionChanged -= ReferenceCurvesSelectionChanged;
        }

        /// <summary>
        /// Blank markers come from the chart and from the table, so both sources are subscribed.
        /// </summary>
        private void AddEventListenerForBlankMarkerAssignments()
        {
            Model.BlanksChartMarkerAssignments.MarkersUpdated += MarkersUpdatedHandler;
            Model.BlanksChartMarkerAssignments.ExcludeUpdated += CurveExcludeHandler;
            Model.BlanksTableMarkerAssignments.MarkersUpdated += MarkersUpdatedHandler;
            Model.BlanksTableMarkerAssignments.ExcludeUpdated += CurveExcludeHandler;
        }

        private void RemoveEventListenerForBlankMarkerAssignments()
        {
            Model.BlanksChartMarkerAssignments.MarkersUpdated -= MarkersUpdatedHandler;
            Model.BlanksChartMarkerAssignments.ExcludeUpdated -= CurveExcludeHandler;
            Model.BlanksTableMarkerAssignments.MarkersUpdated -= MarkersUpdatedHandler;
            Model.BlanksTableMarkerAssignments.ExcludeUpdated -= CurveExcludeHandler;
        }

        private void AddEventListenerForSampleCurveSelectionChanged()
        {
            Model.SampleCurves.SelectionChanged += SampleCurvesSelectionChanged;
        }

        private void RemoveEventListenerForSampleCurveSelectionChanged()
        {
            Model.SampleCurves.SelectionChanged -= SampleCurvesSelectionChanged;
        }

        /// <summary>
        /// On/off rate markers only report marker updates; they have no exclude event.
        /// </summary>
        private void AddEventListenerForOnOffMarkerAssignments()
        {
            Model.OnOffMarkerAssignments.MarkersUpdated += MarkersUpdatedHandler;
        }

        private void RemoveEventListenerForOnOffMarkerAssignments()
        {
            Model.OnOffMarkerAssignments.MarkersUpdated -= MarkersUpdatedHandler;
        }

        private void AddEventListenerForAllSeriesSelectionChanged()
        {
            Model.SeriesSelection.AllSelectionsChanged += UpdateAllSeriesSelectionChanged;
        }

        private void RemoveEventListenerForAllSeriesSelectionChanged()
        {
            Model.SeriesSelection.AllSelectionsChanged -= UpdateAllSeriesSelectionChanged;
        }

        private void AddEventListenerForResultTableSortOrderChanged()
        {
            _resultTableViewModel.TableColumnSorters.SortOrderChanged += ResultTableSortOrderChanged;
        }

        private void RemoveEventListenerForResultTableSortOrderChanged()
        {
            _resultTableViewModel.TableColumnSorters.SortOrderChanged -= ResultTableSortOrderChanged;
        }

        /// <summary>
        /// Needs a non-null _rmaxLigandDecayDialogViewModel, which is why callers only use it after
        /// creating the dialog or after checking it for null.
        /// </summary>
        private void AddEventListenerForRmaxLigandDecayMarkerAssignments()
        {
            _rmaxLigandDecayDialogViewModel.ModelCurveMarkerAssignment.MarkersUpdated += MarkersUpdatedHandler;
            _rmaxLigandDecayDialogViewModel.ModelCurveMarkerAssignment.ExcludeUpdated += CurveExcludeHandler;
        }

        private void RemoveEventListenerForRmaxLigandDecayMarkerAssignments()
        {
            _rmaxLigandDecayDialogViewModel.ModelCurveMarkerAssignment.MarkersUpdated -= MarkersUpdatedHandler;
            _rmaxLigandDecayDialogViewModel.ModelCurveMarkerAssignment.ExcludeUpdated -= CurveExcludeHandler;
        }

        /// <summary>
        /// First call only: detaches every model and table event handler first, so no handler can
        /// run against children that are being disposed. It then disposes the children, and the
        /// Rmax dialog if it was ever shown. base.Dispose is called on every call, including
        /// repeated ones.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<MachineLearningViewModel>k__BackingField")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<KineticsAffinityModeSelectionViewModel>k__BackingField")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<KineticsAffinityGroupingViewModel>k__BackingField")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<InitialValuesViewModel>k__BackingField")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<FitModelsViewModel>k__BackingField")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<BlankSettingsViewModel>k__BackingField")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<DashboardThumbnailsViewModel>k__BackingField")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<DashboardKDChartViewModel>k__BackingField")]
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    RemoveEventListenerForSampleChartMarkerAssignments();
                    RemoveEventListenerForSampleTableMarkerAssignments();
                    RemoveEventListenerForSampleCurveSelectionChanged();
                    RemoveEventListenerForBlankMarkerAssignments();
                    RemoveEventListenerForAffinityChartMarkerAssignments();
                    RemoveEventListenerForOnOffMarkerAssignments();
                    RemoveEventListenerForResidualChart();
                    RemoveEventListenerForReferenceChart();
                    RemoveEventListenerForResultTableSortOrderChanged();
                    RemoveEventListenerForAllSeriesSelectionChanged();

                    // Blank settings, fit models and initial values each release their inner view
                    // model before they dispose themselves.
                    FilterViewModel.Dispose();
                    DashboardThumbnailsViewModel.Dispose();
                    DashboardResultTableViewModel.Dispose();
                    DashboardFitDetailsViewModel.Dispose();

                    BlankSettingsViewModel.DisposeBlankSubtractionViewModel();
                    BlankSettingsViewModel.Dispose();

                    FitModelsViewModel.DisposeAffinityRangeSettingsViewModel();
                    FitModelsViewModel.Dispose();

                    InitialValuesViewModel.DisposeInitialValueTable();
                    InitialValuesViewModel.Dispose();

                    DashboardSensorgramsViewModel.Dispose();
                    DashboardOnOffRateChartViewModel.Dispose();
                    DashboardKDChartViewModel.Dispose();
                    KineticsAffinityGroupingViewModel.Dispose();
                    KineticsAffinityModeSelectionViewModel.Dispose();
                    ClassificationViewModel.Dispose();
                    MachineLearningViewModel.Dispose();
                    _resultTableViewModel.Dispose();

                    _acceptanceModel.Dispose();

                    // The dialog exists only if ShowApplyRmaxAdjustmentDialog ran. Its handlers
                    // are detached before it is disposed, and the field is cleared.
                    if (_rmaxLigandDecayDialogViewModel != null)
                    {
                        RemoveEventListenerForRmaxLigandDecayMarkerAssignments();
                        _rmaxLigandDecayDialogViewModel.RequestClosed -= RmaxLigandDecayDialogViewModelOnRequestClosed;
                        _rmaxLigandDecayDialogViewModel.Dispose();
                        _rmaxLigandDecayDialogViewModel = null;
                    }
                }

                _disposed = true;
            }

            // Runs outside the _disposed guard, so the base class does its own cleanup on every
            // call.
            base.Dispose(disposing);
        }
    }
}
