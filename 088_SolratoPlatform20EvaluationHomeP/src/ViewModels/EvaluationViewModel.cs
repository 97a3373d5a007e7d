/*
 * Drives the evaluation home screen. It keeps three things in step: the list entries that wrap the
 * model's evaluation items, a single slot for a transient tool (TempItems), and the object shown
 * in the main area (ShownItem). Tools are built and marshalled onto the UI dispatcher, added
 * through AddTool, which disposes any earlier tool, and removed through RemoveTool, which restores
 * the selection that was shown before. Applying an evaluation method runs a template sequence that
 * calls back into three steps: variable editor, solvent correction, then evaluation items. Each of
 * the first two steps only shows an editor and returns, and the sequence resumes when the user
 * closes that editor. Edits committed in tool editors mark every item with pending updates, and
 * the model's item, marker-confirmation and marker-denial events are subscribed in InitViewModels
 * and removed in Dispose.
 */
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.Extensions;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Resources.DragAndDrop;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.HomeBusiness.Models;
using Solrato.Platform20.Evaluation.MarkerDefinitionsEditor.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template;
using Solrato.Platform20.Evaluation.EvaluationMethodPresentation.ViewModels.EvaluationMethodDialog;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.ViewModels;
using Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;
using Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels;
using Solrato.Platform20.Evaluation.VariableEditor.Models;
using Solrato.Platform20.Evaluation.VariableEditor.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Solrato.Platform20.Evaluation.HomePresentation.ViewModels
{
    /// <summary>
    /// One object plays many callback roles: tools, list entries, property and variable models, and
    /// the template sequence all receive `this` and call back into the methods below through these
    /// interfaces.
    /// </summary>
    public sealed class EvaluationViewModel : ValidatingViewModel, IEvaluationExportCallback, IShowEvaluationToolCallback, IEvaluationPropertiesCallback, IReportPointDefinitionsEditorViewModelCallback, IMarkerDefinitionsEditorViewModelCallback
        , IEvaluationPropertiesModelCallback, IVariablesModelCallback, ISolventCorrectionReportPointEditedCallback, IItemsControlDragAndDropViewModel, IEvaluationToolActiveChangedCallback, IEvaluationListItemActiveChangedCallback, IEvaluationTemplateSequenceCallback
    { 
        /// <summary>
        /// Raised only by the template sequence's final step-3 callback, after all items have
        /// applied the method.
        /// </summary>
        public event EventHandler EvaluationMethodApplied;
        /// <summary>
        /// When set to Yes or No, Model_GlobalMarkerUpdatesConfirmationRequest answers with that
        /// value and shows no dialog; the default None lets the dialog appear.
        /// </summary>
        public DialogResponse GlobalMarkerUpdatesConfirmationRequestResponseForTests { get; set; } = DialogResponse.None;

        /// <summary>
        /// When set, the variable editor paths and the new-item handler run on this dispatcher
        /// instead of the one captured in the constructor.
        /// </summary>
        public Dispatcher DispatcherOverrideForTest { get; set; }
        /// <summary>
        /// Falls back to the dispatcher of the constructing thread whenever no override is set.
        /// </summary>
        private Dispatcher OverridableDispatcher => DispatcherOverrideForTest ?? _myDispatcher;

        private readonly ILogger _logger;
        /// <summary>
        /// Wraps _logger; used only when the home view becomes the shown item.
        /// </summary>
        private readonly LoggerWithMemoryInfo _loggerWithMemoryInfo;
        private readonly IHelpManager _help;
        private readonly SolratoSessionInfo _session;
        private readonly INavigator _navigator;
        private readonly IServiceModeManager _serviceModeManager;
        private readonly IExceptionHandler _exceptionHandler;
        /// <summary>
        /// Built once from the session's database connection string and handed to the export,
        /// report and XML/JSON export tools.
        /// </summary>
        private readonly EvaluationManagement.Common.ConnectionStringParser _connectionStringParser;
        /// <summary>
        /// Shared with the export and report tools, and asked for pending result updates before any
        /// export-type tool opens.
        /// </summary>
        private readonly EvaluationUnsavedChangesCheckerViewModel _evaluationUnsavedChangesCheckerViewModel;

        private bool _disposed;

        private EvaluationModel Model { get; }

        private IDialogService DialogService { get; }

        private IProgressService ProgressService { get; }

        /// <summary>
        /// Passed to the template sequence in the constructor and cleared in Dispose.
        /// </summary>
        private EvaluationMethodMessageHandler EvaluationMethodMessageHandler { get; set; }

        /// <summary>
        /// Creates the item view model for each item model and classifies the shown object for help
        /// lookup.
        /// </summary>
        private EvaluationItemViewModelHandler EvaluationItemViewModelHandler { get; }

        public NewEvaluationItemViewModel NewEvaluationItemViewModel { get; set; }

        /// <summary>
        /// The object currently in the main area: the home view, an item view model, or a tool view
        /// model.
        /// </summary>
        private object _shownItem;
        /// <summary>
        /// Holds the object shown just before the last change; EvaluationToolOnCloseRequested uses
        /// it to restore that selection when a tool closes.
        /// </summary>
        private object _oldShownItem;

        public object ShownItem
        {
            get
            {
                BusyMouseCursor.Show();
                return _shownItem;
            }
            set
            {
                try
                {
                    // Reference comparison: assigning the object already shown returns before any
                    // refresh, logging or change notification.
                    if (_shownItem == value) return;

                    BusyMouseCursor.Show();

                    // The previous value is saved before the overwrite, because it is the only
                    // record of where to return after a tool closes.
                    _oldShownItem = _shownItem;
                    _shownItem = value;
                    // The help context is computed from the new value first; results are refreshed
                    // before PropertyChanged is raised, so the view binds to updated data, and
                    // selections and database queries follow.
                    SetCurrentHelpContext();

                    UpdateResultsForExternalChanges();
                    RaisePropertyChanged(() => ShownItem);
                    UpdateSelections();
                    UpdateDatabaseQueries();

                    LogSelectionUpdate();
                }
                catch (Exception ex)
                {
                    // The failure is logged and then rethrown unchanged, so the caller still sees
                    // it.
                    _exceptionHandler.LogException(ex);
                    throw;
                }
            }
        }

        private ObservableCollection<EvaluationItemListItemViewModel> _evaluationItemListItemViewModels;

        private readonly Dispatcher _myDispatcher;

        private readonly EvaluationTemplateSequence _templateSequence;

        private bool _isInitialized;

        private EvaluationPropertiesViewModel _evaluationPropertiesViewModel;

        private VariableEditorViewModel _variableEditorViewModel;

        private VariablesModel _methodVariablesModel; // model of the editor opened by an evaluation method (step 1)

        private readonly ValidationEvaluationItemName _validationEvaluationItemName;

        /// <summary>
        /// Set to true as the last step of InitViewModels, so observers see fully built lists.
        /// </summary>
        public bool IsInitialized
        {
            get => _isInitialized;
            set
            {
                if (Equals(value, _isInitialized)) return;
                _isInitialized = value;
                RaisePropertyChanged(() => IsInitialized);
            }
        }

        /// <summary>
        /// Acts only when an item view model is shown; tools and the home view are ignored.
        /// </summary>
        private void UpdateResultsForExternalChanges()
        {
            (_shownItem as EvaluationItemViewModel)?.UpdateResultsForExternalChanges();
        }

        private void UpdateSelections()
        {
            (_shownItem as EvaluationItemViewModel)?.UpdateSelections();
        }

        /// <summary>
        /// Only item view models and the prediction models editor refresh their queries; any other
        /// shown object leaves this a no-op.
        /// </summary>
        public void UpdateDatabaseQueries()
        {
            (_shownItem as EvaluationItemViewModel)?.UpdateDatabaseQueries();
            (_shownItem as PredictionModelsEditorViewModel)?.UpdateDatabaseQueries();
        }

        private void LogSelectionUpdate()
        {
            // Type patterns are tried in order, and only the home branch hides the busy cursor
            // shown by the ShownItem setter.
            switch (_shownItem)
            {
                case EvaluationItemViewModel itemViewModel:
                    _logger.Info(string.Format(CultureInfo.CurrentCulture, "Shown item changed to '{0}'. Type: {1}",
                        itemViewModel.ModelBase.Name, itemViewModel.ModelBase.GetType()));
                    break;
                case NewEvaluationItemViewModel _:
                    BusyMouseCursor.Hide();
                    _loggerWithMemoryInfo.Info("Shown item changed to Home");
                    break;
                case EvaluationToolViewModelBase tool:
                    _logger.Info(string.Format(CultureInfo.CurrentCulture, "Shown evaluation tool changed to {0}.", tool.EvaluationItemType));
                    break;
                default:
                    _logger.Info("Shown item changed to an unhandled type.");
                    break;
            }
        }

        /// <summary>
        /// Created lazily, so this property never returns null; the backing field itself stays null
        /// until first read and is reset to null in Dispose, and several update loops below read
        /// the field directly.
        /// </summary>
        public ObservableCollection<EvaluationItemListItemViewModel> EvaluationItems =>
            _evaluationItemListItemViewModels ?? (_evaluationItemListItemViewModels =
                new ObservableCollection<EvaluationItemListItemViewModel>());

        /// <summary>
        /// Uses `as`, so entries that do not implement the provider interface become null elements
        /// rather than being filtered out; the Select is deferred and re-evaluated on each
        /// enumeration.
        /// </summary>
        private IEnumerable<IEvaluationItemViewModelProvider> EvaluationItemViewModelProviders => EvaluationItems.Select(e => e as IEvaluationItemViewModelProvider);

        public bool IsNewItemActive
        {
            // True only while the shown object is the very same home view model instance.
            get => _shownItem == NewEvaluationItemViewModel;
            set
            {
                // Only true switches to the home view; setting false leaves ShownItem alone, so
                // callers set ShownItem themselves, but the notification is still raised either
                // way.
                if (value && _shownItem != NewEvaluationItemViewModel)
                {
                    ShownItem = NewEvaluationItemViewModel;
                }

                RaisePropertyChanged(() => IsNewItemActive);
            }
        }

        /// <summary>
        /// Starts as true; method application sets it to false while its variable or solvent
        /// correction editor is open, and sets it back to true when that editor closes.
        /// </summary>
        private bool _isNewItemAvailable = true;

        public bool IsNewItemAvailable
        {
            get => _isNewItemAvailable;
            set
            {
                if (value == _isNewItemAvailable) return;
                _isNewItemAvailable = value;
                RaisePropertyChanged(() => IsNewItemAvailable);
            }
        }

        /// <summary>
        /// Holds at most one tool, because AddTool and the method steps dispose every existing
        /// entry before adding; set to null in Dispose.
        /// </summary>
        public ObservableCollection<EvaluationToolViewModelBase> TempItems { get; private set; }

        /// <summary>
        /// Built in InitViewModels; the entries come from the home view model, so the list is only
        /// valid after that call.
        /// </summary>
        public IList<CreateNewItemViewModel> CreateNewEvaluationItemViewModels { get; private set; }

        public EvaluationViewModel(EvaluationModel model, IDialogService dialogService, IProgressService progressService,
            IHelpManager help, SolratoSessionInfo session, INavigator navigator, IExceptionHandler exceptionHandler, 
            EvaluationUnsavedChangesCheckerViewModel evaluationUnsavedChangesCheckerViewModel, IServiceModeManager serviceModeManager)
        {
            // The logger is obtained for the runtime type and reused by the memory-info wrapper.
            _logger = LogManager.Instance.GetLogger(GetType());
            _loggerWithMemoryInfo = new LoggerWithMemoryInfo(_logger);

            _help = help;
            _session = session;
            _navigator = navigator;
            _serviceModeManager = serviceModeManager;

            _exceptionHandler = exceptionHandler;
            _connectionStringParser = new EvaluationManagement.Common.ConnectionStringParser(session.Database.ConnectionString);
            _evaluationUnsavedChangesCheckerViewModel = evaluationUnsavedChangesCheckerViewModel;

            Model = model;
            ProgressService = progressService;
            // The dispatcher of the constructing thread is captured here; every later Invoke on
            // _myDispatcher targets it.
            _myDispatcher = Dispatcher.CurrentDispatcher;
            DialogService = dialogService;

            EvaluationMethodMessageHandler = new EvaluationMethodMessageHandler();

            // The concentration unit provider comes from the model, so item view models built
            // later share it.
            EvaluationItemViewModelHandler =
                new EvaluationItemViewModelHandler(dialogService, progressService, help, serviceModeManager, Model.ConcentrationUnitDisplayNameProvider);

            TempItems = new ObservableCollection<EvaluationToolViewModelBase>();
            // Name validation is created once and shared by every list entry built in
            // InitViewModels and NewEvaluationItemAddedHandler.
            _validationEvaluationItemName = new ValidationEvaluationItemName(Model);

            _serviceModeManager = serviceModeManager;

            // Built last because it needs the message handler and dispatcher created above; this
            // instance is passed in two callback roles.
            _templateSequence = EvaluationTemplateSequence.CreateWithUserInterface(model, this, dialogService, progressService, EvaluationMethodMessageHandler, _myDispatcher, this);
        }

        /// <summary>
        /// Can run more than once: the constructor path calls it and step 3 of method application
        /// calls it again to wrap item models the method created.
        /// </summary>
        public void InitViewModels()
        {
            foreach (var evaluationItemModelBase in Model.EvaluationItemModels)
            {
                // Skips item models already wrapped, by reference, so a repeat call only adds
                // entries for new models.
                if (EvaluationItems.Any(i => ReferenceEquals(i.EvaluationItemModel, evaluationItemModelBase))) continue;
                AddItemViewModel(new EvaluationItemListItemViewModel(this, evaluationItemModelBase,
                    EvaluationItemViewModelHandler.CreateEvaluationItemViewModel(evaluationItemModelBase), _validationEvaluationItemName,
                    ProgressService, Model.AuditTrailLogger, DialogService));
            }

            // Created anew on every call, taking the session user and the model's new-item model.
            NewEvaluationItemViewModel = new NewEvaluationItemViewModel(_session.User, Model.NewEvaluationItemModel, ProgressService, this);

            // These subscriptions are undone in Dispose. Each handler is removed first, so calling
            // this method twice keeps a single subscription.
            Model.NewEvaluationItemAdded -= NewEvaluationItemAddedHandler;
            Model.NewEvaluationItemAdded += NewEvaluationItemAddedHandler;
            Model.GlobalMarkerUpdatesConfirmationRequest -= Model_GlobalMarkerUpdatesConfirmationRequest;
            Model.GlobalMarkerUpdatesConfirmationRequest += Model_GlobalMarkerUpdatesConfirmationRequest;
            Model.EditMarkerDefinitionsRequest -= Model_EditMarkerDefinitionsRequest;
            Model.EditMarkerDefinitionsRequest += Model_EditMarkerDefinitionsRequest;
            Model.MarkerAssignmentsDenied -= ModelMarkerAssignmentsDenied;
            Model.MarkerAssignmentsDenied += ModelMarkerAssignmentsDenied;

            // Every entry refreshes its pending-update status, with null passed as the argument.
            UpdateStatusForAllPendingResultUpdates();

            // Order is fixed: sensorgram, plot, optional concentration, optional epitope binning,
            // then kinetics and affinity, kinetics, affinity; for example, with neither option
            // available the list has five entries.
            CreateNewEvaluationItemViewModels = new List<CreateNewItemViewModel>();
            CreateNewEvaluationItemViewModels.Add(NewEvaluationItemViewModel.CreateSensorgramItemViewModel);
            CreateNewEvaluationItemViewModels.Add(NewEvaluationItemViewModel.CreatePlotItemViewModel);
            if (NewEvaluationItemViewModel.IsConcentrationItemAvailable)
            {
                CreateNewEvaluationItemViewModels.Add(NewEvaluationItemViewModel.CreateConcentrationItemViewModel);
            }
            // Epitope binning needs both availability and the enabled flag; concentration needs
            // only availability.
            if (NewEvaluationItemViewModel.IsEpitopeBinningItemAvailable && NewEvaluationItemViewModel.IsEpitopeBinningItemEnabled)
            {
                CreateNewEvaluationItemViewModels.Add(NewEvaluationItemViewModel.CreateEpitopeBinningItemViewModel);
            }
            CreateNewEvaluationItemViewModels.Add(NewEvaluationItemViewModel.CreateKineticAndAffinityItemViewModel);
            CreateNewEvaluationItemViewModels.Add(NewEvaluationItemViewModel.CreateKineticItemViewModel);
            CreateNewEvaluationItemViewModels.Add(NewEvaluationItemViewModel.CreateAffinityItemViewModel);
            RaisePropertyChanged(() => CreateNewEvaluationItemViewModels);

            // Set last, after all collections are filled and notified.
            IsInitialized = true;
        }

        private void UpdateStatusForAllPendingResultUpdates()
        {
            foreach (var evaluationItem in EvaluationItems)
            {
                // Passes null for every entry, as the initial refresh.
                evaluationItem.UpdateStatusForPendingResultUpdates(null);
            }
        }

        /// <summary>
        /// Explicit interface members like this route template-sequence callbacks to ordinary
        /// methods of this class.
        /// </summary>
        void IEvaluationTemplateSequenceCallback.ApplyEvaluationMethodStep3EvaluationItemsSetSelectedItem() => SetSelectedItem();

        /// <summary>
        /// Shows the first list entry whose button is active, or the home view if none is;
        /// IsNewItemActive is raised here because the ShownItem setter raises only ShownItem.
        /// </summary>
        public void SetSelectedItem()
        {
            object newSelectedItem = GetSelectedEvaluationItem();

            if (newSelectedItem == null)
            {
                newSelectedItem = NewEvaluationItemViewModel;
            }

            ShownItem = newSelectedItem;
            RaisePropertyChanged(() => IsNewItemActive);
        }

        private EvaluationItemViewModel GetSelectedEvaluationItem()
        {
            // Scans entries in list order; returns null when no button is active.
            return
                EvaluationItems
                    .Where(evaluationItemModel => evaluationItemModel.IsButtonActive)
                    .Select(evaluationItemModel => evaluationItemModel.EvaluationItemViewModel)
                    .FirstOrDefault();
        }

        public void UpdateAfterEvaluationChanged()
        {
            // The tool is looked up on the calling thread, and then its update runs synchronously
            // on the UI dispatcher; without a matching tool nothing happens.
            var viewModel = TempItems.OfType<IUpdateAfterEvaluationChanged>().FirstOrDefault();
            _myDispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                viewModel?.UpdateAfterEvaluationChanged();

            }));
        }

        /// <summary>
        /// The sequence calls back into the step methods below and resumes between them when each
        /// editor closes.
        /// </summary>
        public async Task ApplyEvaluationMethod() => await _templateSequence.Run();

        /// <summary>
        /// Returns true right after showing the editor; the sequence continues only when the
        /// editor's close handler calls ApplyEvaluationMethodStep1VariableEditorFinished.
        /// </summary>
        bool IEvaluationTemplateSequenceCallback.ApplyEvaluationMethodStep1VariableEditor()
        {
            // Audit logging stays off while this editor is open and is switched back on in
            // CloseVariableEditorFromEvaluationMethod.
            Model.AuditTrailLogger.DisableLogging();
            OverridableDispatcher.Invoke(new Action(() =>
            {
                // The variables model needs its callback before the editor exists, so the
                // connector is passed first and given the editor afterwards.
                var variablesModelCallbackConnector = new VariablesModelCallbackConnector();
                // The created model is kept in _methodVariablesModel so the close handler can ask
                // whether changes were applied.
                var variableEditorViewModel =
                    new VariableEditorViewModel(_methodVariablesModel = Model.CreateVariablesModel(variablesModelCallbackConnector, Model.GxPFeature), DialogService, Model.GxPFeature); // this version's editor takes no mode
                variablesModelCallbackConnector.AssignViewModel(variableEditorViewModel);
                variableEditorViewModel.IsActive = true;
                variableEditorViewModel.CloseRequested += VariableEditorViewModel_CloseRequestedFromEvaluationMethod;

                // The home view is made inactive and unavailable so the user stays in the editor
                // until it closes.
                IsNewItemActive = false;
                IsNewItemAvailable = false;
                // The editor is shown, earlier tools are disposed, and only then is it added; it
                // bypasses AddTool, so no active-changed callback is registered for it.
                ShownItem = variableEditorViewModel;
                DisposeTempItems();
                TempItems.Add(variableEditorViewModel);

                // The progress display of the running sequence is closed before the informational
                // message box appears.
                ProgressService.Close();
                DialogService.ShowMessageBoxInfo("Make sure that the control type definitions are appropriate for the evaluation, edit if required.");
            }));
            return true;
        }

        private async void VariableEditorViewModel_CloseRequestedFromEvaluationMethod(object sender, EventArgs e)
        {
            // Any other sender type throws, because the close path depends on the editor instance
            // to remove it.
            if (!(sender is VariableEditorViewModel variableEditorViewModel))
            {
                throw new InvalidOperationException("Sender is not VariableEditorViewModel.");
            }

            await CloseVariableEditorFromEvaluationMethod(variableEditorViewModel);
        }

        /// <summary>
        /// Forwards variable edit notifications to an editor assigned after the model is built;
        /// AssignViewModel must run before any edit is reported, since VariableEditPerformed does
        /// not check for null.
        /// </summary>
        private sealed class VariablesModelCallbackConnector : IVariablesModelCallback
        {
            private VariableEditorViewModel _variableEditorViewModel;

            public void AssignViewModel(VariableEditorViewModel variableEditorViewModel)
            {
                _variableEditorViewModel = variableEditorViewModel;
            }
            public void VariableEditPerformed()
            {
                _variableEditorViewModel.VariableEdited();
            }
        }

        private async Task CloseVariableEditorFromEvaluationMethod(VariableEditorViewModel variableEditorViewModel)
        {
            // Items are flagged for variable updates only when the editor actually applied
            // changes.
            if (_methodVariablesModel.WasChangesApplied())
            {
                UpdateAfterVariableChange();
            }

            // Removal goes through RemoveTool, which also restores the selection shown before the
            // editor.
            RemoveTool(variableEditorViewModel);
            IsNewItemAvailable = true;
            ShownItem = NewEvaluationItemViewModel;

            // Logging is re-enabled before the sequence continues, so later method steps are
            // audited again.
            Model.AuditTrailLogger.EnableLogging();
            await _templateSequence.ApplyEvaluationMethodStep1VariableEditorFinished();
        }

        /// <summary>
        /// Same pattern as step 1: shows the editor and returns true, and the sequence resumes in
        /// the close handler; this step always uses the captured dispatcher, not the override.
        /// </summary>
        bool IEvaluationTemplateSequenceCallback.ApplyEvaluationMethodStep2SolventCorrection()
        {
            _myDispatcher.Invoke(new Action(() =>
            {
                // The method-application factory is used, which takes no callback to this class,
                // unlike CreateSolventCorrection.
                var solventCorrectionViewModel = SolventCorrectionViewModel.CreateForMethodApplication(
                    Model.SolventCorrectionModel,
                    Model.CurveFilterManager,
                    Model.ReportPointDefinitionsEditorModel, DialogService, ProgressService, Model.GxPFeature);
                solventCorrectionViewModel.IsActive = true;
                solventCorrectionViewModel.CloseRequested += SolventCorrectionViewModel_CloseRequestedFromEvaluationMethod;

                IsNewItemActive = false;
                IsNewItemAvailable = false;
                ShownItem = solventCorrectionViewModel;
                // Earlier tools are disposed before the editor is added, keeping a single tool in
                // TempItems.
                DisposeTempItems();
                TempItems.Add(solventCorrectionViewModel);
            }));

            return true;
        }

        private async void SolventCorrectionViewModel_CloseRequestedFromEvaluationMethod(object sender, EventArgs e)
        {
            // Any other sender type throws before the close path runs.
            if (!(sender is SolventCorrectionViewModel solventCorrectionDialogViewModel))
            {
                throw new InvalidOperationException("Sender is not SolventCorrectionViewModel.");
            }

            await CloseSolventCorrectionFromEvaluationMethod(solventCorrectionDialogViewModel);
        }

        /// <summary>
        /// Progress is shown for the rest of the method sequence and closed in finally, even if the
        /// continuation throws.
        /// </summary>
        public async Task CloseSolventCorrectionFromEvaluationMethod(SolventCorrectionViewModel solventCorrectionDialogViewModel)
        {
            ProgressService.Show("Opening evaluation items", string.Empty, false);
            try
            {
                ProgressService.UpdateIndeterminate();

                // Unlike the ordinary solvent correction close handler, this path does not check
                // for applied changes before removing the tool.
                RemoveTool(solventCorrectionDialogViewModel);

                IsNewItemAvailable = true;
                ShownItem = NewEvaluationItemViewModel;

                // Continue method application
                await _templateSequence.ApplyEvaluationMethodStep2SolventCorrectionFinished();
            }
            finally
            {
                ProgressService.Close();
            }
        }

        /// <summary>
        /// Runs after the first two steps have finished; it re-wraps item models, shows the home
        /// view, and lets every item apply the method in turn.
        /// </summary>
        async Task IEvaluationTemplateSequenceCallback.ApplyEvaluationMethodStep3EvaluationItems()
        {
            // Picks up item models created during method application; entries that already exist
            // are skipped by reference.
            InitViewModels();
            ShownItem = NewEvaluationItemViewModel;

            // The home button stays active only when no entry button is active.
            IsNewItemActive = !EvaluationItems.Any(e => e.IsButtonActive);
            // Items are awaited one after another in list order, each receiving the model's
            // template logger.
            foreach (var helper in EvaluationItems
                .Select(v => v.EvaluationItemViewModel)
            )
            {
                await helper.ApplyEvaluationMethod(Model.EvaluationTemplateLogger); // this version's items run their own template sequence here
            }
        }

        /// <summary>
        /// Writes one audit line for a new evaluation; for runs A and B, procedure P, revision 3 it
        /// reads: Created evaluation: runs 'A' and 'B', procedure 'P' revision 3.
        /// </summary>
        public void AddInitialAuditTrailEntry()
        {
            PublishedVersionModel publishedVersion = this.Model.EvaluationPropertiesDataProvider.PublishedVersionModel;
            List<string> runNames = this.Model.RunNames().ToList();
            // The plural s is added only for more than one run; three runs are joined as 'A' and
            // 'B' and 'C'.
            var s = runNames.Count > 1 ? "s" : string.Empty;
            var runNamesConcatenated = string.Join(" and ", runNames.Select(r => "'" + r + "'"));
            var message = string.Format(CultureInfo.CurrentCulture,
                             "Created evaluation: run{0} {1}, procedure '{2}' revision {3}",
                             s,
                             runNamesConcatenated,
                             publishedVersion.Name,
                             publishedVersion.VersionNumber);
            Model.AuditTrailLogger.AddLogEntry(message);
        }

        void IEvaluationTemplateSequenceCallback.ApplyEvaluationMethodStep3EvaluationItemsRaiseEvaluationMethodApplied() => EvaluationMethodApplied?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Synchronises markers first, which at creation time only does anything for XML/JSON
        /// export, and then builds the tool; an unmapped value throws from ToEvaluationItemType
        /// before the switch, since both cover the same twelve tool types.
        /// </summary>
        void IShowEvaluationToolCallback.CreateNewEvaluationTool(EvaluationToolType evaluationToolType)
        {
            SynchronizeMarkersExceptExclude(ToEvaluationItemType(evaluationToolType), true);
            switch (evaluationToolType)
            {
                case EvaluationToolType.EvaluationProperties:
                    CreateEvaluationProperties();
                    break;
                case EvaluationToolType.Variables:
                    CreateVariables();
                    break;
                case EvaluationToolType.ReportPointDefinitions:
                    CreateReportPointDefinitions();
                    break;
                case EvaluationToolType.SolventCorrection:
                    CreateSolventCorrection();
                    break;
                case EvaluationToolType.EvaluationMethod:
                    CreateEvaluationMethod();
                    break;
                case EvaluationToolType.EvaluationExport:
                    CreateEvaluationExport();
                    break;
                case EvaluationToolType.ReportTool:
                    CreateReportTool(EvaluationItemType.ReportTool);
                    break;
                case EvaluationToolType.ReportToolPdf:
                    CreateReportTool(EvaluationItemType.ReportToolPdf);
                    break;
                case EvaluationToolType.CurveMarkerDefinitions:
                    CreateCurveMarkerDefinitions();
                    break;
                case EvaluationToolType.ShowAuditTrail:
                    CreateAuditTrail();
                    break;
                case EvaluationToolType.EvaluationExportXmlOrJson:
                    ExportToXmlOrJson();
                    break;
                case EvaluationToolType.PredictionModels:
                    CreatePredictionModels();
                    break;
                default:
                    throw new ArgumentException("Unknown item type.");
            }
        }

        /// <summary>
        /// Brings each item's markers up to date with the global state before a tool that reads the
        /// whole evaluation runs; other item types return at once.
        /// </summary>
        private void SynchronizeMarkersExceptExclude(EvaluationItemType evaluationItemType, bool isAtCreateTool)
        {
            if (evaluationItemType != EvaluationItemType.AuditTrail
                && evaluationItemType != EvaluationItemType.Export
                && evaluationItemType != EvaluationItemType.ReportTool
                && evaluationItemType != EvaluationItemType.ReportToolPdf
                && evaluationItemType != EvaluationItemType.ExportXmlOrJson)
            {
                return;
            }

            // Export and report tools are synchronised when they become active, through
            // IsActiveChanged with false; XML/JSON export is never added as a tool, so it must be
            // synchronised when created. For example, a report tool returns here at creation and
            // synchronises on activation.
            var mustExecute = true;
            // At create tool, but export tools are created at activating.
            if (isAtCreateTool)
            {
                mustExecute = evaluationItemType == EvaluationItemType.ExportXmlOrJson;
            }
            if (!mustExecute)
            {
                return;
            }

            // Each item is refreshed with a separate synchronous call to the UI dispatcher.
            foreach (var itemViewModel in EvaluationItems.Select(v => v.EvaluationItemViewModel))
            {
                _myDispatcher.Invoke(new Action(() => {
                    itemViewModel.UpdateResultsForExternalChanges(); // this version's item sync: markers with global, pending changes applied (as on focus)
                }));
            }
        }

        /// <summary>
        /// Runs a one-shot export on the UI dispatcher without adding a tool to TempItems.
        /// </summary>
        private void ExportToXmlOrJson()
        {
            _myDispatcher.Invoke(new Action(() =>
            {
                var exportViewModel = new JsonOrXmlExportViewModel(Model, EvaluationItems, _myDispatcher,
                   Model.EvaluationPropertiesDataProvider.EvaluationMetadata.Name, _connectionStringParser, 
                   _evaluationUnsavedChangesCheckerViewModel, DialogService, ProgressService, _navigator);

                // The user picks the output location first; null means the choice was cancelled,
                // and nothing is initialised or written.
                ExternalExportFileLocation externalExportFileLocation = exportViewModel.RequestExternalExportFileLocation();
                if (externalExportFileLocation == null)
                {
                    return;
                }

                // Progress goes indeterminate before the export view model gathers its data and
                // writes the file.
                ProgressService.UpdateIndeterminate();
                exportViewModel.Initialize();
                exportViewModel.ExportToJsonOrXmlFile(externalExportFileLocation, _myDispatcher);
            }));
        }

        /// <summary>
        /// True means the caller should keep the current tool shown; false means there is no tool,
        /// no pending change, or the user chose to discard it.
        /// </summary>
        public bool HasPendingEvaluationToolChangesThatTheUserWantsToKeep()
        {
            // The export model is brought up to date with the items before the tool's changes are
            // checked.
            UpdateExportModel();
            // Only the first temporary tool is considered, matching the single-tool rule kept by
            // AddTool.
            var evalToolViewModelBase = TempItems.Count > 0 ? TempItems[0] : null;
            if (evalToolViewModelBase == null)
            {
                return false;
            }

            // The tool first tries to commit; only changes it could not commit lead to the
            // question.
            if (!evalToolViewModelBase.HasChangesAfterTryingToCommitChanges)
            {
                return false;
            }

            var dialogResponse = DialogService.ShowMessageBox(TempItems[0].Name + " has unsaved changes that will be lost.",
                new []
                {
                    new DialogCommandButtonViewModel("C_ontinue and lose changes", DialogResponse.Yes),
                    new DialogCommandButtonViewModel("_Cancel", DialogResponse.Cancel, true)
                }, DialogImage.Question);

            // Cancel keeps the tool and its edits; Continue closes it and discards them.
            var showEvaluationTool = dialogResponse == DialogResponse.Cancel;
            if (!showEvaluationTool)
            {
                evalToolViewModelBase.CloseAndDiscardEdits();
            }

            return showEvaluationTool;
        }
        
        bool IShowEvaluationToolCallback.HasPendingEvaluationToolChangesThatTheUserWantsToPreserve()
        {
            return HasPendingEvaluationToolChangesThatTheUserWantsToKeep();
        }

        /// <summary>
        /// Reuses an open tool of the same item type by activating it instead of building a new
        /// one; returns false when none is open.
        /// </summary>
        bool IShowEvaluationToolCallback.ShowEvaluationToolIfExisting(EvaluationToolType evaluationToolType)
        {
            var evaluationType = ToEvaluationItemType(evaluationToolType);

            var foundItem = TempItems.FirstOrDefault(i => i.EvaluationItemType == evaluationType);
            if (foundItem == null) return false;

            foundItem.IsActive = true;
            return true;
        }

        bool IShowEvaluationToolCallback.HasPendingResultUpdatesThatMustBeReviewed(EvaluationToolType evaluationToolType)
        {
            //There are no other export paths. Therefore we only have to check for Tools that actually export data.
            return IsExport(evaluationToolType) && _evaluationUnsavedChangesCheckerViewModel.HasPendingResultUpdatesCheckAndDisplayMessage();
        }

        /// <summary>
        /// Only these three tool types trigger the pending-result check.
        /// </summary>
        private static bool IsExport(EvaluationToolType evaluationToolType)
        {
            return evaluationToolType == EvaluationToolType.EvaluationExport ||
                   evaluationToolType == EvaluationToolType.ReportTool ||
                   evaluationToolType == EvaluationToolType.ReportToolPdf;
        }

        /// <summary>
        /// Maps each of the twelve tool types to its item type; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private EvaluationItemType ToEvaluationItemType(EvaluationToolType type)
        {
            switch (type)
            {
                case EvaluationToolType.EvaluationProperties:
                    return EvaluationItemType.Properties;
                case EvaluationToolType.ReportPointDefinitions:
                    return EvaluationItemType.ReportPoints;
                case EvaluationToolType.Variables:
                    return EvaluationItemType.VariableTable;
                case EvaluationToolType.SolventCorrection:
                    return EvaluationItemType.SolventCorrection;
                case EvaluationToolType.EvaluationMethod:
                    return EvaluationItemType.CreateMethod;
                case EvaluationToolType.CurveMarkerDefinitions:
                    return EvaluationItemType.CurveMarkerDefinition;
                case EvaluationToolType.EvaluationExport:
                    return EvaluationItemType.Export;
                case EvaluationToolType.ReportTool:
                    return EvaluationItemType.ReportTool;
                case EvaluationToolType.ReportToolPdf:
                    return EvaluationItemType.ReportToolPdf;
                case EvaluationToolType.ShowAuditTrail:
                    return EvaluationItemType.AuditTrail;
                case EvaluationToolType.EvaluationExportXmlOrJson:
                    return EvaluationItemType.ExportXmlOrJson;
                case EvaluationToolType.PredictionModels:
                    return EvaluationItemType.PredictionModels;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// The editor is built on the calling thread; its close hook and addition run on the UI
        /// dispatcher.
        /// </summary>
        private void CreateReportPointDefinitions()
        {
            var reportPointDefinitionsEditorViewModel = new ReportPointDefinitionsEditorViewModel(
                Model.ReportPointDefinitionsEditorModel,
                Model.SolventCorrectionModel.SolventCorrectionPerformed, DialogService, this, Model.GxPFeature);
            _myDispatcher.Invoke(new Action(() =>
            {
                reportPointDefinitionsEditorViewModel.CloseRequested += (s, a) => RemoveTool(reportPointDefinitionsEditorViewModel);
                AddTool(reportPointDefinitionsEditorViewModel);
            }));
        }

        /// <summary>
        /// Committed report point edits reset curve filters and flag every item with pending
        /// updates.
        /// </summary>
        void IReportPointDefinitionsEditorViewModelCallback.ReportPointEditsCommitted()
        {
            UpdateAfterReportPointDefinitionEdits();
        }

        /// <summary>
        /// The editor is kept in a field because the variables model, created with this class as
        /// its callback, reports edits through VariableEditPerformed.
        /// </summary>
        private void CreateVariables()
        {
            var variablesModel = Model.CreateVariablesModel(this, Model.GxPFeature);
            _variableEditorViewModel = new VariableEditorViewModel(variablesModel, DialogService, Model.GxPFeature);
            OverridableDispatcher.Invoke(new Action(() =>
            {
                // On close, items are flagged only if the editor applied changes, and then the
                // tool is removed.
                _variableEditorViewModel.CloseRequested += (s, a) =>
                {
                    if (variablesModel.WasChangesApplied())
                    {
                        UpdateAfterVariableChange();
                    }

                    RemoveTool(_variableEditorViewModel);
                };
                AddTool(_variableEditorViewModel);
            }));
        }

        /// <summary>
        /// Does nothing when no variable editor has been created through CreateVariables.
        /// </summary>
        public void VariableEditPerformed()
        {
            _variableEditorViewModel?.VariableEdited();
        }

        /// <summary>
        /// The properties model gets this class as callback, so edits arrive in
        /// EvaluationPropertiesEditPerformed.
        /// </summary>
        private void CreateEvaluationProperties()
        {
            var evaluationPropertiesModel = new EvaluationPropertiesModel(
                Model.EvaluationPropertiesDataProvider, Model.ChipEditsProvider, Model.IsGxPPublishedProcedure, this);

            _evaluationPropertiesViewModel = new EvaluationPropertiesViewModel(evaluationPropertiesModel, DialogService,
                Model.SolventCorrectionModel.SolventCorrectionPerformed, null, this, Model.GxPFeature); // no security handler reaches this screen

            _myDispatcher.Invoke(new Action(() =>
            {
                // Applied changes trigger curve filter, item and solvent correction updates,
                // passing whether curve type or channel inclusion changed.
                _evaluationPropertiesViewModel.CloseRequested += (s, a) =>
                {
                    if (evaluationPropertiesModel.WasChangesApplied())
                    {
                        UpdateAfterEvaluationRunPropertiesChange(evaluationPropertiesModel
                            .IsCurveTypeOrChannelIncludeChanged);
                    }

                    RemoveTool(_evaluationPropertiesViewModel);
                };
                AddTool(_evaluationPropertiesViewModel);
            }));
        }

        /// <summary>
        /// Relies on _evaluationPropertiesViewModel having been set by CreateEvaluationProperties
        /// before the properties model reports an edit.
        /// </summary>
        public void EvaluationPropertiesEditPerformed()
        {
            _evaluationPropertiesViewModel.EvaluationPropertyEdited();
        }

        private void CreateSolventCorrection()
        {
            var solventCorrectionModel = Model.SolventCorrectionModel;
            var filterManager = Model.CurveFilterManager;
            // The model is prepared on the calling thread before the editor is built on the UI
            // dispatcher.
            solventCorrectionModel.PrepareSolventCorrection();

            _myDispatcher.Invoke(new Action(() =>
            {
                var solventCorrectionViewModel =
                    SolventCorrectionViewModel.CreateForEvaluation(solventCorrectionModel, filterManager,
                        Model.ReportPointDefinitionsEditorModel, DialogService, ProgressService, this, Model.GxPFeature);

                solventCorrectionViewModel.CloseRequested += (s, a) =>
                {
                    // When changes were applied, every item view model updates its pending report
                    // point edits before the tool is removed.
                    if (solventCorrectionModel.WasChangesApplied)
                    {
                        foreach (var itemViewModel in _evaluationItemListItemViewModels)
                        {
                            itemViewModel.EvaluationItemViewModel.UpdatePendingReportPointEdits();
                        }
                    }

                    RemoveTool(solventCorrectionViewModel);
                };
                AddTool(solventCorrectionViewModel);
            }));
        }

        /// <summary>
        /// A report point edit inside solvent correction is handled like a commit from the report
        /// point editor.
        /// </summary>
        public void SolventCorrectionReportPointEdited()
        {
            UpdateAfterReportPointDefinitionEdits();
        }

        public bool AreSolventCorrectionReportPointSettingsOK(double timeBeforeStop, int window)
        {
            return true; // Full correction dialog allows edits in all reason cases.
        }

        public bool AreBaselineSolventCorrectionReportPointSettingsOK(double timeBeforeStop, int window)
        {
            return true;  // Full correction dialog allows edits in all reason cases.
        }

        /// <summary>
        /// The method model is built from the current evaluation; the dialog has this class as its
        /// callback.
        /// </summary>
        private void CreateEvaluationMethod()
        {
            var createEvaluationMethodViewModel =
                new EvaluationMethodDialogViewModel(Model.CreateEvaluationMethodModel(), this, Model.GxPFeature);

            _myDispatcher.Invoke(new Action(() =>
            {
                createEvaluationMethodViewModel.CloseRequested +=
                    (s, a) => RemoveTool(createEvaluationMethodViewModel);
                AddTool(createEvaluationMethodViewModel);
            }));
        }

        /// <summary>
        /// Receives the deferred provider sequence, so the items it sees reflect the list when it
        /// enumerates.
        /// </summary>
        private void CreateEvaluationExport()
        {
            _myDispatcher.Invoke(new Action(() =>
            {
                var exportViewModel =
                    new EvaluationExportToolViewModel(Model, EvaluationItemViewModelProviders, _myDispatcher, DialogService, ProgressService, this,
                        _navigator, _connectionStringParser, Model.GxPFeature, _evaluationUnsavedChangesCheckerViewModel);
                exportViewModel.CloseRequested += (s, a) => RemoveTool(exportViewModel);
                AddTool(exportViewModel);
            }));
        }

        private void CreateReportTool(EvaluationItemType evaluationItemType)
        {
            // ReportTool gives a PowerPoint report and every other item type gives PDF.
            var reportType = evaluationItemType == EvaluationItemType.ReportTool
                ? ReportType.PowerPoint
                : ReportType.PDF;
            _myDispatcher.Invoke(new Action(() =>
            {
                // Built inside the dispatcher call, with the current item list and the session
                // user.
                var reportToolViewModel = new ReportToolViewModel(reportType, Model, EvaluationItems, _myDispatcher,
                    Model.EvaluationPropertiesDataProvider.EvaluationMetadata.Name,
                    _connectionStringParser, _evaluationUnsavedChangesCheckerViewModel, DialogService, ProgressService, _navigator, _session.User);

                reportToolViewModel.CloseRequested += (s, a) => RemoveTool(reportToolViewModel);
                AddTool(reportToolViewModel);
            }));
        }

        private void CreateCurveMarkerDefinitions()
        {
            // Marker edits committed here reach MarkerDefinitionEditsCommitted, which flags every
            // item.
            var editorViewModel =
                new MarkerDefinitionsEditDialogViewModel(Model.MarkerManager, Model.MarkerTemplatesModel,
                    Model.MarkerTemplatesModel, DialogService, this, Model.GxPFeature);

            _myDispatcher.Invoke(new Action(() =>
            {
                editorViewModel.CloseRequested += (s, a) => RemoveTool(editorViewModel);
                AddTool(editorViewModel);
            }));
        }

        private void CreateAuditTrail()
        {
            // The explicit cast throws InvalidCastException if the model's provider does not
            // implement this interface.
            var auditTrailProvider = (EvaluationManagement.AuditTrail.IAuditTrailProvider)Model.AuditTrailProvider; // the model (092) implements both versions of the interface
            var auditTrailViewModel = new AuditTrailViewModel(auditTrailProvider, Model.GxPFeature);

            _myDispatcher.Invoke(new Action(() =>
            {
                auditTrailViewModel.CloseRequested += (s, a) => RemoveTool(auditTrailViewModel);
                AddTool(auditTrailViewModel);
            }));
        }

        /// <summary>
        /// The editor is built and added on the UI dispatcher with the model's prediction data
        /// manager.
        /// </summary>
        private void CreatePredictionModels()
        {
            _myDispatcher.Invoke(new Action(() =>
            {
                var predictionModelsToolViewModel = new PredictionModelsEditorViewModel(Model.MachineLearningForPredictionModelsEditorDataManager, Model.GxPFeature, DialogService, ProgressService, 
                    _serviceModeManager);
                predictionModelsToolViewModel.CloseRequested += (s, a) => RemoveTool(predictionModelsToolViewModel);
                AddTool(predictionModelsToolViewModel);
            }));
        }

        /// <summary>
        /// Each item is flagged for pending marker definition updates.
        /// </summary>
        void IMarkerDefinitionsEditorViewModelCallback.MarkerDefinitionEditsCommitted()
        {
            UpdateAfterMarkerDefinitionEdits();
        }

        /// <summary>
        /// The earlier selection is restored first, then the tool leaves the list and is disposed.
        /// </summary>
        private void RemoveTool(EvaluationToolViewModelBase evaluationToolViewModelBase)
        {
            _logger.Info(string.Format(CultureInfo.CurrentCulture, "Removing evaluation tool {0}.",
                evaluationToolViewModelBase.Name));
            EvaluationToolOnCloseRequested();
            TempItems.Remove(evaluationToolViewModelBase);
            DisposeTool(evaluationToolViewModelBase);
        }

        private void DisposeTool(EvaluationToolViewModelBase evaluationToolViewModelBase)
        {
            // The second Remove after RemoveTool finds nothing and simply returns false.
            TempItems.Remove(evaluationToolViewModelBase);
            evaluationToolViewModelBase.Dispose();
        }

        /// <summary>
        /// Keeps a single tool: all existing tools are disposed before the new one is added.
        /// </summary>
        private void AddTool(EvaluationToolViewModelBase evaluationToolViewModelBase)
        {
            _logger.Info(string.Format(CultureInfo.CurrentCulture, "Adding evaluation tool {0}.",
                evaluationToolViewModelBase.Name));
            DisposeTempItems();
            TempItems.Add(evaluationToolViewModelBase);
            // The callback is registered before IsActive is set, so it is in place when the tool
            // becomes active.
            evaluationToolViewModelBase.SetActiveChangedCallback(this);
            evaluationToolViewModelBase.IsActive = true;
        }

        public void DeactivateAndActivateReportTool()
        {
            // Acts only when the first temporary tool is a report tool that is already active.
            var evaluationToolViewModelBase = TempItems.FirstOrDefault();
            if (!(evaluationToolViewModelBase is ReportToolViewModel)) return;
            if (!evaluationToolViewModelBase.IsActive) return;

            //IsActive = true does not what is expected: Since IsActive is already true, nothing happens.
            evaluationToolViewModelBase.IsActive = false;
            evaluationToolViewModelBase.IsActive = true;
        }

        private void DisposeTempItems()
        {
            // A snapshot is iterated because DisposeTool removes from TempItems, and changing the
            // live collection during foreach would throw.
            foreach (var tempItem in TempItems.ToList())
            {
                DisposeTool(tempItem);
            }
        }

        private void UpdateAfterVariableChange()
        {
            // The changed variables can affect the curve type so that
            // existing Curve Filters are no longer valid
            Model.CurveFilterManager.VariablesChanged();

            // The backing field is used directly, so this expects the item list to have been
            // created.
            foreach (var model in _evaluationItemListItemViewModels)
            {
                // Since the variables are used by the calculator in the items,
                // the numbers might differ after updating the model with new variables.
                // We need to update the views so that they won't use cached numbers.
                model.EvaluationItemViewModel.SetHasPendingVariableEditUpdates();
            }
        }

        private void UpdateAfterEvaluationRunPropertiesChange(bool isCurveTypeOrChannelIncludeChanged)
        {
            // The changed Evaluation Run Properties can affect the curve type so that
            // existing Curve Filters are no longer valid
            Model.CurveFilterManager.EvaluationRunPropertiesChanged(isCurveTypeOrChannelIncludeChanged);

            foreach (var model in _evaluationItemListItemViewModels)
            {
                // Since the Evaluation Run Properties can affect evaluation item calculations,
                // we need to update the views for pending evaluation run properties changes.
                model.EvaluationItemViewModel.SetHasPendingEvaluationRunPropertiesEditUpdates();
            }

            // There may be pending variable or curve filter edits that should not really be applied to the
            // solvent correction, so the solvent correction must be based on the variables and curve
            // filter in the current manager instances.
            Model.UpdateSolventCorrection();
        }

        private void UpdateAfterReportPointDefinitionEdits()
        {
            // The changed report points might affect the curve type, and then
            // the existing Curve Filters are no longer valid
            Model.CurveFilterManager.ReportPointDefinitionChanged();

            //Report point definition edits can have influence on any evaluation items, not just the shown item.
            foreach (var evaluationItemListItemViewModel in _evaluationItemListItemViewModels)
            {
                //Report point definition edits need to be applied to the model of every evaluation item.
                evaluationItemListItemViewModel.EvaluationItemViewModel.SetHasPendingReportPointEditUpdates();

                // Name edits (scales, keys) are not reported by this version's report point editors.
            }
        }

        /// <summary>
        /// Only flags items; no curve filter or solvent correction update follows marker edits.
        /// </summary>
        private void UpdateAfterMarkerDefinitionEdits()
        {
            foreach (var model in _evaluationItemListItemViewModels)
            {
                model.EvaluationItemViewModel.SetHasPendingMarkerDefinitionEditUpdates();
            }
        }

        void IEvaluationTemplateSequenceCallback.ApplyEvaluationMethodStep3EvaluationItemsUpdateExportModel() => UpdateExportModel();

        /// <summary>
        /// Keeps Model.ExportModel in step with the current items: an empty model is filled in
        /// place, otherwise a fresh model is built and merged into the existing one.
        /// </summary>
        public void UpdateExportModel()
        {
            var evaluationItemsViewModels = EvaluationItems.Select(e => e.EvaluationItemViewModel).ToList();
            // For a GxP published procedure, result edits made by the export tool are used.
            var useResultEditsPerformedByExportTool = Model.IsGxPPublishedProcedure;

            if (Model.ExportModel.IsEmpty)
            {
                EvaluationExportModelCreator.Initialize(Model.ExportModel, evaluationItemsViewModels, useResultEditsPerformedByExportTool, Model.SolventCorrectionModel.SolventCorrectionPerformed);
                return;
            }

            EvaluationExportModel evaluationExportModel = EvaluationExportModelCreator.Create(evaluationItemsViewModels, useResultEditsPerformedByExportTool, Model.SolventCorrectionModel.SolventCorrectionPerformed);
            EvaluationExportModelUpdater.Update(Model.ExportModel, evaluationExportModel);
        }

        /// <summary>
        /// Restores what was shown before the tool, since the tool itself became ShownItem; any
        /// other earlier object, such as another tool, leaves the selection unchanged.
        /// </summary>
        private void EvaluationToolOnCloseRequested()
        {
            if (_oldShownItem is NewEvaluationItemViewModel)
            {
                IsNewItemActive = true;
            }
            else if (_oldShownItem is EvaluationItemViewModel)
            {
                var oldEvaluationItemViewModel = (EvaluationItemViewModel)_oldShownItem;
                // The entry wrapping the earlier item gets its button back, and the loop stops at
                // the first match.
                foreach (var evaluationItem in EvaluationItems)
                {
                    if (evaluationItem.EvaluationItemViewModel != oldEvaluationItemViewModel)
                    {
                        continue;
                    }

                    evaluationItem.IsButtonActive = true;
                    break;
                }

                // The item model is reactivated, and SetSelectedItem then finds the active button
                // and shows that item.
                oldEvaluationItemViewModel.ModelBase.IsActive = true;
                SetSelectedItem();
            }
        }

        /// <summary>
        /// Asks whether curve exclusions or inclusions may discard calculations of the listed
        /// items, and answers through e.IsConfirmed.
        /// </summary>
        private void Model_GlobalMarkerUpdatesConfirmationRequest(object sender, GlobalMarkerUpdatesConfirmationRequestEventArgs e)
        {
            //Used in UI tests
            switch (GlobalMarkerUpdatesConfirmationRequestResponseForTests)
            {
                case DialogResponse.No:
                    e.IsConfirmed = false;
                    return;
                case DialogResponse.Yes:
                    e.IsConfirmed = true;
                    return;
            }

            string message = "The requested curve exclusions/inclusions will discard calculations of the following evaluation items:";
            message += "\n";
            // Item names are listed one per line under the warning text.
            message += string.Join("\n", e.PendingGlobalMarkerUpdatesEvalItemNames);
            const string doExcludeInclude = "_Exclude/include curve(s)";
            const string doNotExcludeInclude = "_Cancel";
            var answer = DialogService.ShowMessageBox(message,
                new[]
                {
                    new DialogCommandButtonViewModel(doExcludeInclude, DialogResponse.Yes, false, true),
                    new DialogCommandButtonViewModel(doNotExcludeInclude, DialogResponse.No, true)
                }, DialogImage.Warning);

            // Any answer other than Yes or No leaves e.IsConfirmed as it was.
            switch (answer)
            {
                case DialogResponse.No:
                    e.IsConfirmed = false;
                    return;
                case DialogResponse.Yes:
                    e.IsConfirmed = true;
                    return;
            }
        }

        /// <summary>
        /// Lists every item that blocked assignments, each with its blocked exclusions indented by
        /// a tab; for item K with exclusions E1 and E2 the text ends with K:, then tab E1, then tab
        /// E2.
        /// </summary>
        private void ModelMarkerAssignmentsDenied(object sender, MarkerAssignmentsDeniedEventArgs e)
        {
            string message = "Some of the requested exclusions/inclusions were prevented by the items listed below, " +
                             "because the curve is either used in Solvent Correction or in accepted/rejected series in Kinetics/Affinity.";
            message += "\n";
            foreach (var itemName in e.DeniedAssignments.Keys)
            {
                message += "\n" + itemName + ":";
                foreach (var exclusionName in e.DeniedAssignments[itemName])
                {
                    message += "\n" + "\t" + exclusionName;
                }
            }
            DialogService.ShowMessageBoxInfo(message);
        }

        /// <summary>
        /// Opens the curve marker editor through the home view model.
        /// </summary>
        private void Model_EditMarkerDefinitionsRequest(object sender, EventArgs e)
        {
            NewEvaluationItemViewModel.ShowEditCurveMarkersTool();
        }

        /// <summary>
        /// The entry is added before its events are hooked; RemoveItemModelAndViewModel unhooks the
        /// same three handlers.
        /// </summary>
        private void AddItemViewModel(EvaluationItemListItemViewModel listItemViewModel)
        {
            EvaluationItems.Add(listItemViewModel);
            listItemViewModel.SetActiveChangedCallback(this);
            listItemViewModel.Removing += ItemViewModelRemovingHandler;
            listItemViewModel.Clone += CloneItemHandler;
            listItemViewModel.OpenInWindow += ItemViewModelOpenInNewWindowHandler;
        }

        /// <summary>
        /// Only the Remove button confirms; any other response keeps the item.
        /// </summary>
        private bool QueryRemoveItem(string name)
        {
            // confirm only!
            var r = DialogService.ShowMessageBox("Are you sure you want to remove the item\n" + name + "?",
                new[]
                {
                    new DialogCommandButtonViewModel("_Remove", DialogResponse.Yes, false, false),
                    new DialogCommandButtonViewModel("_Cancel", DialogResponse.No, true, true)
                }, DialogImage.Question);
            return r == DialogResponse.Yes;
        }

        /// <summary>
        /// The home view is made active first, so the shown object no longer points at the entry
        /// being removed; the list entry and then the model item are removed before the entry is
        /// disposed.
        /// </summary>
        public void RemoveItemModelAndViewModel(EvaluationItemListItemViewModel listItemViewModel)
        {
            IsNewItemActive = true;
            listItemViewModel.Removing -= ItemViewModelRemovingHandler;
            listItemViewModel.Clone -= CloneItemHandler;
            listItemViewModel.OpenInWindow -= ItemViewModelOpenInNewWindowHandler;

            EvaluationItems.Remove(listItemViewModel);
            Model.RemoveItem(listItemViewModel.EvaluationItemModel);
            listItemViewModel.Dispose();
        }

        /// <summary>
        /// Switches to home only when the audit trail is the shown object.
        /// </summary>
        public void HideAuditTrail()
        {
            if (_shownItem is AuditTrailViewModel)
            {
                IsNewItemActive = true;
            }
        }

        /// <summary>
        /// Wraps the model's new item on the chosen dispatcher and makes it the active, shown
        /// entry.
        /// </summary>
        private void NewEvaluationItemAddedHandler(object sender, EvaluationItemEventArgs e)
        {
            OverridableDispatcher.Invoke(new Action(() =>
            {
                var model = new EvaluationItemListItemViewModel(this,
                    e.Item,
                    EvaluationItemViewModelHandler.CreateEvaluationItemViewModel(e.Item),
                    _validationEvaluationItemName, ProgressService, Model.AuditTrailLogger, DialogService);
                AddItemViewModel(model);
                model.IsButtonActive = true;
                ShownItem = model.EvaluationItemViewModel;
                IsNewItemActive = false;
            }));
        }

        public void SetAllItemsToInactive()
        {
            foreach (var item in EvaluationItems)
            {
                item.SetToInactive();
            }
        }

        public void IsActiveChanged(EvaluationItemListItemViewModel sender)
        {
            EvaluationItemListItemViewModel_IsActiveChangedHandler(sender);
        }

        /// <summary>
        /// Only activation matters; an entry whose button turns off is ignored here.
        /// </summary>
        private void EvaluationItemListItemViewModel_IsActiveChangedHandler(EvaluationItemListItemViewModel sender)
        {
            if (!sender.IsButtonActive)
            {
                return;
            }

            ShownItem = sender.EvaluationItemViewModel;
            IsNewItemActive = false;
        }

        public void IsActiveChanged(EvaluationToolViewModelBase sender)
        {
            // This version's item models need no preparation before the method tool is shown
            // (the other version's UpdateBeforeCreateMethod has no counterpart here).
            // Item dialogs are locked while a tool that reads the evaluation is active, and
            // unlocked on any other change, including deactivation.
            var isExportingTool = sender.IsActive &&
                                  (sender.EvaluationItemType == EvaluationItemType.Export
                                   || sender.EvaluationItemType == EvaluationItemType.AuditTrail
                                   || sender.EvaluationItemType == EvaluationItemType.CreateMethod
                                   || sender.EvaluationItemType == EvaluationItemType.ReportTool
                                   || sender.EvaluationItemType == EvaluationItemType.ReportToolPdf);

            // The lock state is pushed to every item before the inactive early return, so
            // deactivating a tool unlocks them.
            foreach (var evaluationItemViewModel in EvaluationItems)
            {
                evaluationItemViewModel.EvaluationItemViewModel.LockDialogs(isExportingTool);
            }

            if (!sender.IsActive) return;

            // Activation is the point where export, report and audit trail tools synchronise
            // markers.
            SynchronizeMarkersExceptExclude(sender.EvaluationItemType, false);

            // Every item button is cleared so the list no longer shows a selected item while the
            // tool is shown.
            foreach (var evaluationItem in EvaluationItems)
            {
                if (evaluationItem.IsButtonActive)
                {
                    evaluationItem.IsButtonActive = false;
                }
            }

            ShownItem = sender;
            IsNewItemActive = false;
        }

        /// <summary>
        /// Cast to the list entry type; the item is removed only after the user confirms.
        /// </summary>
        private void ItemViewModelRemovingHandler(object sender, EventArgs e)
        {
            var listItemViewModel = (EvaluationItemListItemViewModel)sender;
            if (QueryRemoveItem(listItemViewModel.Name))
            {
                RemoveItemModelAndViewModel(listItemViewModel);
            }
        }

        /// <summary>
        /// Shows an item in its own modeless window; if it was the selected entry, it is
        /// deactivated and the home view is shown in the main area.
        /// </summary>
        private void ItemViewModelOpenInNewWindowHandler(object sender, EventArgs e)
        {
            var listItemViewModel = (EvaluationItemListItemViewModel)sender;

            listItemViewModel.IsShownInOwnWindow = true;
            if (listItemViewModel.IsButtonActive)
            {
                listItemViewModel.SetToInactive();
                IsNewItemActive = true;
            }

            DialogService.ShowModelessDialog(listItemViewModel.EvaluationItemViewModel);
            // The own-window flag is cleared when the item's window asks to close.
            listItemViewModel.EvaluationItemViewModel.RequestClosed += (object o, EventArgs args) => { listItemViewModel.IsShownInOwnWindow = false; };
        }

        private void CloneItemHandler(object sender, EventArgs e)
        {
            CloneItem((EvaluationItemListItemViewModel)sender);
        }

        /// <summary>
        /// The source model is marked inactive before the cloned entity is handed to the model.
        /// </summary>
        private void CloneItem(EvaluationItemListItemViewModel item)
        {
            item.EvaluationItemModel.IsActive = false;
            Model.AddClonedEvaluationItem(item.EvaluationItemModel.CloneItemEntity());
        }

        /// <summary>
        /// Called from the ShownItem setter, so help follows every change of shown object.
        /// </summary>
        public void SetCurrentHelpContext()
        {
            _help.CurrentContext = FindHelpContext();
        }

        /// <summary>
        /// Tests run in order and the first match wins; anything unmatched falls back to the
        /// new-item page.
        /// </summary>
        private IHelpContext FindHelpContext()
        {
            if (_shownItem is NewEvaluationItemViewModel)
            {
                return new EvaluationHelpContext(HelpPages.NewItem);
            }
            if (EvaluationItemViewModelHandler.IsSensorgram(_shownItem))
            {
                return new EvaluationHelpContext(HelpPages.Sensorgrams);
            }
            if (EvaluationItemViewModelHandler.IsPlot(_shownItem))
            {
                return new EvaluationHelpContext(HelpPages.Plots);
            }
            if (EvaluationItemViewModelHandler.IsKineticsOrAffinity(_shownItem))
            {
                // Kinetics and affinity items share one page.
                return new EvaluationHelpContext(HelpPages.Kinetics); // this version's HelpTopic is a page file name, which EvaluationHelpContext does not take
            }
            if (EvaluationItemViewModelHandler.IsConcentrationItem(_shownItem))
            {
                return new EvaluationHelpContext(HelpPages.Concentration);
            }
            if (EvaluationItemViewModelHandler.IsEpitopeBinning(_shownItem))
            {
                return new EvaluationHelpContext(HelpPages.EpitopeBinning);
            }
            if (_shownItem is ReportPointDefinitionsEditorViewModel)
            {
                return new EvaluationHelpContext(HelpPages.ReportPointDefinitions);
            }

            if (_shownItem is VariableEditorViewModel)
            {
                return new EvaluationHelpContext(HelpPages.Variables);
            }

            if (_shownItem is SolventCorrectionViewModel)
            {
                return new EvaluationHelpContext(HelpPages.SolventCorrection);
            }

            if (_shownItem is EvaluationExportToolViewModel)
            {
                return new EvaluationHelpContext(HelpPages.Export);
            }

            if (_shownItem is ReportToolViewModel reportToolViewModel)
            {
                // The report tool supplies its own help topic.
                return new EvaluationHelpContext(reportToolViewModel.SetCurrentHelpContext());
            }

            if (_shownItem is EvaluationMethodDialogViewModel)
            {
                return new EvaluationHelpContext(HelpPages.CreateEvaluationMethod);
            }

            if (_shownItem is AuditTrailViewModel)
            {
                // The audit trail uses a GxP help context rather than an evaluation one.
                return new GxPHelpContext(HelpPages.AuditTrail);
            }

            if (_shownItem is PredictionModelsEditorViewModel)
            {
                return new EvaluationHelpContext(HelpPages.PredictionModels);
            }

            // The page depends on which panel the properties tool currently shows.
            if (_shownItem is EvaluationPropertiesViewModel evalPropsVm)
            {
                if (evalPropsVm.ShownItem is EvaluationPropertiesDetailsViewModel)
                {
                    return new EvaluationHelpContext(HelpPages.EvaluationRunDetails);
                }
                if (evalPropsVm.ShownItem is EvaluationPropertiesRunDetailsViewModel)
                {
                    return new EvaluationHelpContext(HelpPages.EvaluationRun);
                }

                return new EvaluationHelpContext(HelpPages.EvaluationProperties);
            }

            if (_shownItem is EvaluationMethodDialogViewModel)
            {
                return new EvaluationHelpContext(HelpPages.CreateEvaluationMethod);
            }

            if (_shownItem is MarkerDefinitionsEditDialogViewModel)
            {
                return new EvaluationHelpContext(HelpPages.CurveMarkerDefinitions);
            }

            return new EvaluationHelpContext(HelpPages.NewItem);
        }

        /// <summary>
        /// Runs once, guarded by _disposed; managed cleanup happens only when disposing is true,
        /// but the fields are cleared and the base is called either way.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Event handlers are detached before the model is disposed.
                    Model.NewEvaluationItemAdded -= NewEvaluationItemAddedHandler;
                    Model.GlobalMarkerUpdatesConfirmationRequest -= Model_GlobalMarkerUpdatesConfirmationRequest;
                    Model.EditMarkerDefinitionsRequest -= Model_EditMarkerDefinitionsRequest;
                    Model.MarkerAssignmentsDenied -= ModelMarkerAssignmentsDenied;

                    Model.Dispose();

                    if (_evaluationItemListItemViewModels != null)
                    {
                        foreach (var itemViewModel in _evaluationItemListItemViewModels)
                        {
                            // Items shown in their own window are closed before their entries are
                            // disposed.
                            if (itemViewModel.IsShownInOwnWindow)
                            {
                                itemViewModel.EvaluationItemViewModel.WindowCloseCommand.Execute(null);
                            }
                            itemViewModel.Removing -= ItemViewModelRemovingHandler;
                            itemViewModel.Clone -= CloneItemHandler;
                            itemViewModel.Dispose();
                        }
                    }

                    NewEvaluationItemViewModel?.Dispose();
                    _evaluationPropertiesViewModel?.Dispose();
                    _variableEditorViewModel?.Dispose();
                    EvaluationMethodMessageHandler = null;

                    if (TempItems != null)
                    {
                        // Open tools are disposed before TempItems is set to null.
                        DisposeTempItems();
                        TempItems = null;
                    }
                }

                _evaluationItemListItemViewModels = null;
                NewEvaluationItemViewModel = null;
                _shownItem = null;
                _disposed = true;
            }
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Drag-and-drop reorder: only list entries move, and the view list and model list are
        /// moved with the same indices to keep their order aligned; for example, moving from 0 to 2
        /// turns A, B, C into B, C, A.
        /// </summary>
        public void Move(int fromIndex, int toIndex, object draggedValue)
        {
            if (!(draggedValue is EvaluationItemListItemViewModel))
            {
                return;
            }

            EvaluationItems.Move(fromIndex, toIndex);
            Model.MoveEvaluationItemModel(fromIndex, toIndex);
        }
    }
}
