/*
 * Coordinates an evaluation workspace in which a list of evaluation items, a home page for
 * creating items, and at most one open tool share a single display slot, `ShownItem`. Setting that
 * slot refreshes the help context, results, selections and database queries, and logs the change.
 * Tools are built on the captured dispatcher and go through `AddTool`, which first disposes any
 * tool already open. Closing a tool returns to whatever was shown before it. Applying an
 * evaluation method may show solvent correction first; closing that view applies the item
 * template, rebuilds the item view models and restarts the audit trail. `InitViewModels` must run
 * before the home page or the create-item list is used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Resources.DragAndDrop;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Tasks;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport;
using Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationMethodDialog;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.Template;
using Solrato.Platform20.Evaluation.MarkerDefinitionsEditor.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels;
using Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.ViewModels;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels;
using Solrato.Platform20.Evaluation.VariableEditor.ViewModels;
using Solrato.Platform20.Evaluation.VariableEditor.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels
{
    /// <summary>
    /// Passes itself as the callback object into most tools and list items, so their commits, edits
    /// and activation changes come back here and are spread across every evaluation item.
    /// </summary>
    public sealed class EvaluationViewModel : ValidatingViewModel,
                                              IEvaluationExportCallback,
                                              IShowEvaluationToolCallback,
                                              IEvaluationPropertiesCallback,
                                              IReportPointDefinitionsEditorViewModelCallback,
                                              IMarkerDefinitionsEditorViewModelCallback,
                                              IEvaluationPropertiesModelCallback,
                                              IVariablesModelCallback,
                                              ISolventCorrectionReportPointEditedCallback,
                                              IItemsControlDragAndDropViewModel,
                                              IEvaluationToolActiveChangedCallback,
                                              IEvaluationListItemActiveChangedCallback
    {
        private readonly ILogger _logger;
        private readonly IHelpManager _help;
        private readonly ISecurityHandler _securityHandler;
        private readonly IServiceModeManager _serviceModeManager;
        private readonly IExceptionHandler _exceptionHandler;
        /// <summary>
        /// Built once from the security handler's connection string and handed to the export,
        /// report and JSON/XML export view models.
        /// </summary>
        private readonly ConnectionStringParser _connectionStringParser;
        /// <summary>
        /// Asked before any export-type tool opens whether pending result updates or unsaved
        /// changes must be handled first, and also handed to the export and report view models.
        /// </summary>
        private readonly EvaluationUnsavedChangesCheckerViewModel _evaluationUnsavedChangesCheckerViewModel;
        private bool _disposed;
        /// <summary>
        /// Backing store of `ShownItem`; it can hold the home view model, an evaluation item view
        /// model or a tool view model.
        /// </summary>
        private object _shownItem;
        /// <summary>
        /// Holds the value `ShownItem` had before its last change; `EvaluationToolOnCloseRequested`
        /// reads it to restore the selection that was active before a tool opened.
        /// </summary>
        private object _oldShownItem;
        /// <summary>
        /// Created lazily by `EvaluationItems` and set to null in `Dispose`; some update loops read
        /// this field directly, not the property.
        /// </summary>
        private ObservableCollection<EvaluationItemListItemViewModel> _evaluationItemListItemViewModels;
        /// <summary>
        /// Dispatcher of the thread that ran the constructor; tool creation and new-item handling
        /// are marshalled onto it with synchronous `Invoke`.
        /// </summary>
        private readonly Dispatcher _myDispatcher;
        private bool _isInitialized;
        /// <summary>
        /// The most recently opened properties editor, kept so `EvaluationPropertiesEditPerformed`
        /// can reach it; each new properties tool replaces it.
        /// </summary>
        private EvaluationPropertiesViewModel _evaluationPropertiesViewModel;
        /// <summary>
        /// The most recently opened variable editor, kept so `VariableEditPerformed` can forward
        /// edits to it; each new variables tool replaces it.
        /// </summary>
        private VariableEditorViewModel _variableEditorViewModel;
        /// <summary>
        /// Starts as true; it is set to false only while solvent correction is shown during method
        /// application, and `CloseSolventCorrection` sets it back.
        /// </summary>
        private bool _isNewItemAvailable = true;
        /// <summary>
        /// One name validator built over the model and shared by every list item view model created
        /// here.
        /// </summary>
        private readonly ValidationEvaluationItemName _validationEvaluationItemName;

        /// <summary>
        /// Raised as the final step of applying the evaluation item template, after all view
        /// models, messages and audit trail entries are in place.
        /// </summary>
        public event EventHandler EvaluationMethodApplied;

        private EvaluationModel Model { get; }

        private IDialogService DialogService { get; }

        private IProgressService ProgressService { get; }

        /// <summary>
        /// The setter is used only by `Dispose`, which clears the handler.
        /// </summary>
        private EvaluationMethodMessageHandler EvaluationMethodMessageHandler { get; set; }

        private EvaluationItemViewModelHandler EvaluationItemViewModelHandler { get; }

        public NewEvaluationItemViewModel NewEvaluationItemViewModel { get; set; }

        public object ShownItem
        {
            get
            {
                // Every read shows the busy mouse cursor, and that includes the reads made by
                // `IsNewItemActive`.
                BusyMouseCursor.Show();
                return _shownItem;
            }

            set
            {
                try
                {
                    // Uses a reference comparison on `object`, so assigning the same instance
                    // again does nothing: no refresh, no notification and no log entry.
                    if (_shownItem != value)
                    {
                        BusyMouseCursor.Show();
                        // Stores the previous item before overwriting it, so a tool that closes
                        // later can restore this item.
                        _oldShownItem = _shownItem;
                        _shownItem = value;
                        // The help context is set from the new item before the property change is
                        // raised, so the view already sees the matching topic.
                        SetCurrentHelpContext();
                        // Refreshes results before the change notification, so the view binds to
                        // up-to-date results; the selection and query updates after it act on the
                        // item that is now shown.
                        UpdateResultsForExternalChanges();

                        RaisePropertyChanged(() => ShownItem);
                        UpdateSelections();
                        UpdateDatabaseQueries();

                        LogSelectionUpdate();
                    }
                }
                catch (Exception exception)
                {
                    // Failures in any refresh step are logged and rethrown; `_shownItem` keeps the
                    // new value even if a later step fails.
                    _exceptionHandler.LogException(exception);
                    throw;
                }                
            }
        }

        public bool IsInitialized
        {
            get => _isInitialized;
            set
            {
                if (Equals(value, _isInitialized))
                {
                    return;
                }

                _isInitialized = value;

                RaisePropertyChanged(() => IsInitialized);
            }
        }

        /// <summary>
        /// Only evaluation item view models refresh here; for the home page and for tools this does
        /// nothing.
        /// </summary>
        private void UpdateResultsForExternalChanges()
        {
            var evaluationItemViewModel = _shownItem as EvaluationItemViewModel;
            evaluationItemViewModel?.UpdateResultsForExternalChanges();
        }

        private void UpdateSelections()
        {
            var evaluationItemViewModel = _shownItem as EvaluationItemViewModel;
            evaluationItemViewModel?.UpdateSelections();
        }

        /// <summary>
        /// Evaluation items and the prediction models editor refresh their queries; for any other
        /// shown type this is a no-op.
        /// </summary>
        public void UpdateDatabaseQueries()
        {
            var evaluationItemViewModel = _shownItem as EvaluationItemViewModel;
            evaluationItemViewModel?.UpdateDatabaseQueries();

            var machineLearningForPredictionModelsEditorViewModel = _shownItem as PredictionModelsEditorViewModel;
            machineLearningForPredictionModelsEditorViewModel?.UpdateDatabaseQueries();
        }

        /// <summary>
        /// Picks the log text from the runtime type of the shown item: an item gives its name and
        /// model type, the home page gives a fixed text, a tool gives its item type, and anything
        /// else falls back to a generic text.
        /// </summary>
        private void LogSelectionUpdate()
        {
            var evaluationItemViewModel = _shownItem as EvaluationItemViewModel;

            if (evaluationItemViewModel != null)
            {
                _logger.Info(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Shown item changed to '{0}'. Type: {1}",
                        evaluationItemViewModel.ModelBase.Name,
                        evaluationItemViewModel.ModelBase.GetType()));
            }
            else if (_shownItem is NewEvaluationItemViewModel)
            {
                _logger.Info("Shown item changed to Home.");
            }
            else
            {
                var evaluationToolViewModelBase = _shownItem as EvaluationToolViewModelBase;
                if (evaluationToolViewModelBase != null)
                {
                    _logger.Info(
                        string.Format(
                            CultureInfo.CurrentCulture,
                            "Shown evaluation tool changed to {0}.",
                            evaluationToolViewModelBase.EvaluationItemType));
                }
                else
                {
                    _logger.Info("Shown item changed to an unhandled type.");
                }
            }
        }

        /// <summary>
        /// Creates the collection on first access, so callers never get null before `Dispose`.
        /// </summary>
        public ObservableCollection<EvaluationItemListItemViewModel> EvaluationItems
            => _evaluationItemListItemViewModels ??
               (_evaluationItemListItemViewModels = new ObservableCollection<EvaluationItemListItemViewModel>());

        /// <summary>
        /// True when the shown item is the home view model by reference; before `InitViewModels`
        /// both are null, so the getter returns true then.
        /// </summary>
        public bool IsNewItemActive
        {
            get { return ShownItem == NewEvaluationItemViewModel; }

            set
            {
                // Setting false never changes the shown item; it only raises the notification, so
                // callers that pass false must set `ShownItem` themselves.
                if (value && ShownItem != NewEvaluationItemViewModel)
                {
                    ShownItem = NewEvaluationItemViewModel;
                }

                RaisePropertyChanged(() => IsNewItemActive);
            }
        }

        /// <summary>
        /// Binding flag for whether the home entry can be used; notifications fire only on a real
        /// change.
        /// </summary>
        public bool IsNewItemAvailable
        {
            get => _isNewItemAvailable;

            set
            {
                if (value == _isNewItemAvailable)
                {
                    return;
                }
                
                _isNewItemAvailable = value;
                RaisePropertyChanged(() => IsNewItemAvailable);
            }
        }

        /// <summary>
        /// The open tool, if any; `AddTool` and the solvent correction path clear it before adding,
        /// so it holds at most one entry.
        /// </summary>
        public ObservableCollection<EvaluationToolViewModelBase> TempItems { get; private set; }

        /// <summary>
        /// Built in `InitViewModels` from the home view model's entries; stays null until then.
        /// </summary>
        public IList<CreateNewItemViewModel> CreateNewEvaluationItemViewModels { get; private set; }

        /// <summary>
        /// Must run on the UI thread, because that thread's dispatcher is captured and later used
        /// to create tools and add items.
        /// </summary>
        public EvaluationViewModel(
            EvaluationModel model,
            IDialogService dialogService,
            IProgressService progressService,
            IHelpManager help,
            ISecurityHandler securityHandler,
            IServiceModeManager serviceModeManager,
            IExceptionHandler exceptionHandler,
            EvaluationUnsavedChangesCheckerViewModel evaluationUnsavedChangesCheckerViewModel)
        {
            _logger = LogManager.Instance.GetLogger(GetType());
            _help = help;
            _securityHandler = securityHandler;
            _serviceModeManager = serviceModeManager;
            _exceptionHandler = exceptionHandler;
            // Reads `securityHandler.DatabaseConnectionString` at once, so a null security handler
            // fails during construction.
            _connectionStringParser = new ConnectionStringParser(securityHandler.DatabaseConnectionString);
            _evaluationUnsavedChangesCheckerViewModel = evaluationUnsavedChangesCheckerViewModel;
            Model = model;
            ProgressService = progressService;
            _myDispatcher = Dispatcher.CurrentDispatcher;
            DialogService = dialogService;
            // Created with the dialog service so method application messages can be shown and
            // logged to the audit trail later.
            EvaluationMethodMessageHandler = new EvaluationMethodMessageHandler(dialogService);
            EvaluationItemViewModelHandler = new EvaluationItemViewModelHandler(
                dialogService,
                progressService,
                help);
            TempItems = new ObservableCollection<EvaluationToolViewModelBase>();
            _validationEvaluationItemName = new ValidationEvaluationItemName(Model);
        }

        /// <summary>
        /// Can be called more than once, and method application calls it again after the template
        /// has added new item models.
        /// </summary>
        public void InitViewModels()
        {
            foreach (var evalItemModel in Model.EvaluationItemModels)
            {
                // Skips models that already have a list entry, compared by reference, so a
                // repeated call wraps only the models added since the last call.
                if (EvaluationItems.Any(i => ReferenceEquals(i.EvaluationItemModel, evalItemModel))) continue;
                AddItemViewModel(
                    new EvaluationItemListItemViewModel(
                        this,
                        evalItemModel,
                        EvaluationItemViewModelHandler.CreateEvaluationItemViewModel(evalItemModel),
                        _validationEvaluationItemName,
                        ProgressService,
                        Model.AuditTrailLogger,
                        DialogService));
            }

            // Replaces the home view model on every call with one built over the model's current
            // new-item model.
            NewEvaluationItemViewModel = new NewEvaluationItemViewModel(
                Model.NewEvaluationItemModel,
                ProgressService,
                this);

            // Each handler is removed first, so calling this method again keeps one subscription.
            Model.NewEvaluationItemAdded -= NewEvaluationItemAddedHandler;
            Model.NewEvaluationItemAdded += NewEvaluationItemAddedHandler;
            Model.GlobalMarkerUpdatesConfirmationRequest -= Model_GlobalMarkerUpdatesConfirmationRequest;
            Model.GlobalMarkerUpdatesConfirmationRequest += Model_GlobalMarkerUpdatesConfirmationRequest;
            Model.EditMarkerDefinitionsRequest -= Model_EditMarkerDefinitionsRequest;
            Model.EditMarkerDefinitionsRequest += Model_EditMarkerDefinitionsRequest;
            Model.MarkerAssignmentsDenied -= ModelMarkerAssignmentsDenied;
            Model.MarkerAssignmentsDenied += ModelMarkerAssignmentsDenied;

            // Lets each list entry refresh its pending-result status after the item list has been
            // built.
            UpdateStatusForAllPendingResultUpdates();

            // Rebuilt on every call; the order of the `Add` calls sets the order shown to the
            // user, and concentration and epitope binning appear only when the home view model
            // reports them available (and, for epitope binning, enabled).
            CreateNewEvaluationItemViewModels = new List<CreateNewItemViewModel>();
            CreateNewEvaluationItemViewModels.Add(NewEvaluationItemViewModel.CreateSensorgramItemViewModel);
            CreateNewEvaluationItemViewModels.Add(NewEvaluationItemViewModel.CreatePlotItemViewModel);

            if (NewEvaluationItemViewModel.IsConcentrationItemAvailable)
            {
                CreateNewEvaluationItemViewModels.Add(NewEvaluationItemViewModel.CreateConcentrationItemViewModel);
            }

            if (NewEvaluationItemViewModel.IsEpitopeBinningItemAvailable && NewEvaluationItemViewModel.IsEpitopeBinningItemEnabled)
            {
                CreateNewEvaluationItemViewModels.Add(NewEvaluationItemViewModel.CreateEpitopeBinningItemViewModel);
            }

            CreateNewEvaluationItemViewModels.Add(NewEvaluationItemViewModel.CreateKineticAndAffinityItemViewModel);
            CreateNewEvaluationItemViewModels.Add(NewEvaluationItemViewModel.CreateKineticItemViewModel);
            CreateNewEvaluationItemViewModels.Add(NewEvaluationItemViewModel.CreateAffinityItemViewModel);

            RaisePropertyChanged(() => CreateNewEvaluationItemViewModels);
            // Set last, after the create list has been raised, so anything bound to
            // `IsInitialized` sees a complete list.
            IsInitialized = true;
        }

        private void UpdateStatusForAllPendingResultUpdates()
        {
            foreach (var item in EvaluationItems)
            {
                item.UpdateStatusForPendingResultUpdates();
            }
        }

        /// <summary>
        /// Shows the first list entry whose button is active, or the home page when none is active.
        /// </summary>
        public void SetSelectedItem()
        {
            var itemToShow = GetSelectedEvaluationItem() ?? (object)NewEvaluationItemViewModel;

            ShownItem = itemToShow;

            // Raised explicitly because the `ShownItem` setter does not notify `IsNewItemActive`.
            RaisePropertyChanged(() => IsNewItemActive);
        }

        /// <summary>
        /// Returns the item view model of the first list entry with an active button, or null when
        /// no entry is active.
        /// </summary>
        private EvaluationItemViewModel GetSelectedEvaluationItem()
        {
            var selectedEvaluationItemModel = EvaluationItems
                .Where(evaluationItemModel => evaluationItemModel.IsButtonActive)
                .Select(evaluationItemModel => evaluationItemModel.EvaluationItemViewModel)
                .FirstOrDefault();
            return selectedEvaluationItemModel;
        }

        /// <summary>
        /// Finds the first open tool that implements `IUpdateAfterEvaluationChanged` and runs its
        /// update synchronously on the UI dispatcher; when no open tool implements it, the queued
        /// action does nothing.
        /// </summary>
        public void UpdateAfterEvaluationChanged()
        {
            var updateAfterEvaluationChangedUpdater =
                TempItems.OfType<IUpdateAfterEvaluationChanged>().FirstOrDefault();
            _myDispatcher.Invoke(
                DispatcherPriority.Normal,
                new System.Action(() => { updateAfterEvaluationChangedUpdater?.UpdateAfterEvaluationChanged(); }));
        }

        /// <summary>
        /// Entry point for method application; it always goes through the solvent correction check,
        /// which decides whether the item template is applied now or after the solvent correction
        /// view closes.
        /// </summary>
        public async Task ApplyEvaluationMethod()
        {
            await ApplySolventCorrectionMethod();
        }

        /// <summary>
        /// Applies the template to the model, then brings the view and the audit trail into line
        /// with the result; the steps must run in this order.
        /// </summary>
        private async Task ApplyEvaluationItemsEvaluationMethod()
        {
            // The template is applied to the model on a worker thread; the lines after the await
            // expect to run on the UI context again.
            await Task.Run(() => Model.ApplyEvaluationItemsEvaluationTemplate());

            // Creates list entries for the item models the template just added; existing entries
            // are kept.
            InitViewModels();
            ShownItem = NewEvaluationItemViewModel;
            // The home page stays active only when none of the new or existing entries already has
            // its button active.
            IsNewItemActive = !EvaluationItems.Any(e => e.IsButtonActive);

            foreach (var eivm in EvaluationItems.Select(v => v.EvaluationItemViewModel))
            {
                // Each item applies the method in turn and writes to the same template logger, so
                // the collected messages keep the item order.
                await
                    eivm.ApplyEvaluationMethod(Model.EvaluationTemplateLogger);
            }

            // Messages are gathered only after every item has applied the method.
            Model.AddEvaluationTemplateMessages();
            SetSelectedItem();
            // The audit trail is cleared before the creation entry is added, so that entry is the
            // first in the trail of the new evaluation.
            Model.AuditTrailLogger.ClearAuditTrailLog();
            AddInitialAuditTrailEntry();
            UpdateExportModel();
            InitializeVariableEditorShownColumnsEntity();
            // The same message list is shown to the user and then written to the audit trail,
            // after the trail has been restarted.
            EvaluationMethodMessageHandler.DisplayMessages(Model.EvaluationTemplateMessages);
            EvaluationMethodMessageHandler.LogMessagesToAuditTrail(Model.EvaluationTemplateMessages, Model.AuditTrailLogger);
            RaiseEvaluationMethodApplied();
        }

        /// <summary>
        /// Builds the creation entry from the run names and the published procedure. Example: runs
        /// A and B with procedure P revision 3 give "Created evaluation from the runs 'A' and 'B'
        /// using procedure 'P' revision 3"; with one run the word stays "run".
        /// </summary>
        private void AddInitialAuditTrailEntry()
        {
            PublishedVersionModel publishedVersionModel = Model.EvaluationPropertiesDataProvider.PublishedVersionModel;
            var runNames = Model.RunNames().ToList();
            string postFix = runNames.Count > 1 ? "s" : string.Empty;
            string message = string.Format(CultureInfo.CurrentCulture,
                                            "Created evaluation from the run{0} {1} using procedure " +
                                            "'{2}' revision {3}", postFix,
                                            string.Join(" and ", runNames.Select(r => "'" + r + "'")),
                                            publishedVersionModel.Name, publishedVersionModel.VersionNumber);

            Model.AuditTrailLogger.AddLogEntry(message);
        }

        private void RaiseEvaluationMethodApplied()
        {
            EvaluationMethodApplied?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Without a solvent correction model, or when correction was not performed, the template
        /// is applied at once; otherwise the solvent correction view is shown, and the template is
        /// applied only when that view asks to close.
        /// </summary>
        private async Task ApplySolventCorrectionMethod()
        {
            var solventCorrectionModel = Model.SolventCorrectionModel;

            if (solventCorrectionModel == null || !solventCorrectionModel.SolventCorrectionPerformed)
            {
                await ApplyEvaluationItemsEvaluationMethod();
                return;
            }

            // The performed flag is cleared before the correction is prepared for method
            // application.
            solventCorrectionModel.SolventCorrectionPerformed = false;
            solventCorrectionModel.PrepareSolventCorrection();
            _myDispatcher.Invoke(new System.Action(() =>
                {
                    var solventCorrectionViewModel = SolventCorrectionViewModel.CreateForMethodApplication(
                        solventCorrectionModel,
                        Model.CurveFilterManager,
                        Model.ReportPointDefinitionsEditorModel,
                        DialogService,
                        ProgressService,
                        Model.GxPFeature);
                    solventCorrectionViewModel.IsActive = true;
                    solventCorrectionViewModel.CloseRequested +=
                        SolventCorrectionViewModel_CloseRequestedFromEvaluationMethod;
                    // Switches off the home page and makes it unavailable while solvent correction
                    // is shown, so the user cannot go back to home until `CloseSolventCorrection`
                    // makes it available again.
                    IsNewItemActive = false;
                    IsNewItemAvailable = false;
                    ShownItem = solventCorrectionViewModel;
                    // Clears any open tool and adds the view directly, not through `AddTool`, so
                    // no active-changed callback is set on this view.
                    DisposeTempItems();
                    TempItems.Add(solventCorrectionViewModel);
                }));
        }

        /// <summary>
        /// Event handler for the solvent correction view opened during method application; a sender
        /// of any other type throws.
        /// </summary>
        private async void SolventCorrectionViewModel_CloseRequestedFromEvaluationMethod(object sender, EventArgs e)
        {
            if (!(sender is SolventCorrectionViewModel solventCorrectionDialogViewModel))
            {
                throw new InvalidOperationException("Sender is not SolventCorrectionViewModel.");
            }

            await CloseSolventCorrection(solventCorrectionDialogViewModel);
        }

        /// <summary>
        /// Public as well as used by the close handler; it removes the correction view, which
        /// restores the previous selection, then opens home and applies the item template while an
        /// indeterminate progress indicator is shown.
        /// </summary>
        public async Task CloseSolventCorrection(SolventCorrectionViewModel solventCorrectionDialogViewModel)
        {
            ProgressService.Show("Opening evaluation items", string.Empty, false);
            try
            {
                ProgressService.UpdateIndeterminate();
                RemoveTool(solventCorrectionDialogViewModel);
                IsNewItemAvailable = true;
                ShownItem = NewEvaluationItemViewModel;
                await ApplyEvaluationItemsEvaluationMethod();
            }
            finally
            {
                // The progress indicator is closed even when removing the tool or applying the
                // template throws.
                ProgressService.Close();
            }
        }

        /// <summary>
        /// Maps each tool type to its creation method; both report types share one method with
        /// different report kinds, and XML/JSON export runs an export directly without opening a
        /// tool.
        /// </summary>
        void IShowEvaluationToolCallback.CreateNewEvaluationTool(EvaluationToolType evaluationToolType)
        {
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
        /// Runs the whole export synchronously on the UI dispatcher and adds no tool to
        /// `TempItems`.
        /// </summary>
        private void ExportToXmlOrJson()
        {
            _myDispatcher.Invoke(
                new System.Action(
                    () =>
                    {
                        var exportViewModel = new JsonOrXmlExportViewModel(
                            Model,
                            EvaluationItems,
                            _myDispatcher,
                            Model.EvaluationPropertiesDataProvider.EvaluationMetadata.Name,
                            _connectionStringParser,
                            _evaluationUnsavedChangesCheckerViewModel,
                            DialogService,
                            ProgressService,
                            _securityHandler);

                        ExternalExportFileLocation fileLocation = exportViewModel.RequestExternalExportFileLocation();

                        // A null location from the file request stops the export before any
                        // progress update or initialization.
                        if (fileLocation == null)
                        {
                            // User abandoned the export.
                            return;
                        }

                        ProgressService.UpdateIndeterminate();
                        exportViewModel.Initialize();
                        exportViewModel.ExportToJsonOrXmlFile(
                            fileLocation,
                            _myDispatcher);
                    }));
        }

        /// <summary>
        /// Also refreshes the export model on every call, even when no tool is open. It returns
        /// true only when the open tool still has changes after trying to commit them and the user
        /// presses Cancel; Continue discards the edits and returns false.
        /// </summary>
        public bool HasPendingEvaluationToolChangesThatTheUserWantsToKeep()
        {
            UpdateExportModel();

            EvaluationToolViewModelBase toolViewModel = TempItems.Count > 0 ? TempItems[0] : null;

            if (toolViewModel == null)
            {
                return false;
            }

            if (!toolViewModel.HasChangesAfterTryingToCommitChanges)
            {
                return false;
            }

            // Any response other than Cancel counts as agreeing to lose the changes.
            bool wasCancelPressed = DialogService.ShowMessageBox(
                    $"{TempItems[0].Name} has unsaved changes that will be lost.",
                    new[] { new DialogCommandButtonViewModel("C_ontinue and lose changes", DialogResponse.Yes),
                    new DialogCommandButtonViewModel("_Cancel", DialogResponse.Cancel, isCancel: true) },
                    DialogImage.Question) ==
                DialogResponse.Cancel;

            if (!wasCancelPressed)
            {
                toolViewModel.CloseAndDiscardEdits();
            }

            return wasCancelPressed;
        }

        bool IShowEvaluationToolCallback.HasPendingEvaluationToolChangesThatTheUserWantsToPreserve()
        {
            return HasPendingEvaluationToolChangesThatTheUserWantsToKeep();
        }

        /// <summary>
        /// Activates an open tool of the same item type and returns true; a tool set up through
        /// `AddTool` then reports back through `IsActiveChanged` and becomes the shown item.
        /// </summary>
        bool IShowEvaluationToolCallback.ShowEvaluationToolIfExisting(EvaluationToolType evaluationToolType)
        {
            EvaluationItemType evaluationType = ToEvaluationItemType(evaluationToolType);

            EvaluationToolViewModelBase viewModel =
                TempItems.FirstOrDefault(i => i.EvaluationItemType == evaluationType);

            if (viewModel == null)
            {
                return false;
            }

            viewModel.IsActive = true;
            return true;
        }

        /// <summary>
        /// Only export, PowerPoint report and PDF report tools are checked; for other tool types
        /// this returns false without a dialog, because of the short circuit.
        /// </summary>
        bool IShowEvaluationToolCallback.HasPendingResultUpdatesThatMustBeReviewed(
            EvaluationToolType evaluationToolType)
        {
            return IsExport(evaluationToolType) &&
                   _evaluationUnsavedChangesCheckerViewModel.HasPendingResultUpdatesCheckAndDisplayMessage();
        }

        /// <summary>
        /// Same export-only rule as the pending-result check, applied to unsaved evaluation
        /// changes.
        /// </summary>
        bool IShowEvaluationToolCallback.HasUnsavedEvaluationChangesThatMustBeSaved(
            EvaluationToolType evaluationToolType)
        {
            return IsExport(evaluationToolType) &&
                   _evaluationUnsavedChangesCheckerViewModel.HasUnsavedChangesCheckAndDisplayMessage();
        }

        private static bool IsExport(EvaluationToolType evaluationToolType)
        {
            return evaluationToolType == EvaluationToolType.EvaluationExport ||
                   evaluationToolType == EvaluationToolType.ReportTool ||
                   evaluationToolType == EvaluationToolType.ReportToolPdf;
        }

        /// <summary>
        /// Every tool type is mapped except unknown values, which throw;
        /// `ShowEvaluationToolIfExisting` uses this mapping to compare against the item type of
        /// open tools.
        /// </summary>
        private static EvaluationItemType ToEvaluationItemType(EvaluationToolType type)
        {
            switch (type)
            {
                case EvaluationToolType.EvaluationProperties:
                    return EvaluationItemType.Properties;
                case EvaluationToolType.Variables:
                    return EvaluationItemType.VariableTable;
                case EvaluationToolType.SolventCorrection:
                    return EvaluationItemType.SolventCorrection;
                case EvaluationToolType.EvaluationMethod:
                    return EvaluationItemType.CreateMethod;
                case EvaluationToolType.CurveMarkerDefinitions:
                    return EvaluationItemType.CurveMarkerDefinition;
                case EvaluationToolType.ReportPointDefinitions:
                    return EvaluationItemType.ReportPoints;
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
        /// The editor is built on the calling thread, while its close subscription and `AddTool`
        /// run on the UI dispatcher; it reads the solvent correction flag, so
        /// `Model.SolventCorrectionModel` must not be null.
        /// </summary>
        private void CreateReportPointDefinitions()
        {
            var viewModel = new ReportPointDefinitionsEditorViewModel(
                Model.ReportPointDefinitionsEditorModel,
                Model.SolventCorrectionModel.SolventCorrectionPerformed,
                DialogService,
                this,
                Model.GxPFeature);

            _myDispatcher.Invoke(
                new System.Action(
                    () =>
                    {
                        viewModel.CloseRequested +=
                            (s, a) => RemoveTool(viewModel);
                        AddTool(viewModel);
                    }));
        }

        /// <summary>
        /// Committed report point edits mark every item as pending, through the same path used for
        /// solvent correction report point edits.
        /// </summary>
        void IReportPointDefinitionsEditorViewModelCallback.ReportPointEditsCommitted()
        {
            UpdateAfterReportPointDefinitionEdits();
        }

        /// <summary>
        /// Builds a new variables model with this class as its callback and replaces the stored
        /// variable editor.
        /// </summary>
        private void CreateVariables()
        {
            VariablesModel variablesModel = Model.CreateVariablesModel(this, Model.GxPFeature);
            _variableEditorViewModel = new VariableEditorViewModel(variablesModel, DialogService, Model.GxPFeature);

            _myDispatcher.Invoke(
                new System.Action(
                    () =>
                    {
                        _variableEditorViewModel.CloseRequested +=
                            (s, a) =>
                            {
                                // Pending variable updates are flagged on every item only when the
                                // editor applied changes; the tool is removed either way.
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
        /// Forwards a variable edit to the stored editor; this does nothing when no variable editor
        /// has been opened.
        /// </summary>
        public void VariableEditPerformed()
        {
            _variableEditorViewModel?.VariableEdited();
        }

        /// <summary>
        /// Builds a new properties model with this class as its callback and stores the editor so
        /// later property edits can be forwarded to it.
        /// </summary>
        private void CreateEvaluationProperties()
        {
            var model = new EvaluationPropertiesModel(
                Model.EvaluationPropertiesDataProvider,
                Model.ChipEditsProvider,
                Model.IsGxPPublishedProcedure,
                this);
            
            _evaluationPropertiesViewModel = new EvaluationPropertiesViewModel(
                model,
                DialogService,
                Model.SolventCorrectionModel.SolventCorrectionPerformed,
                _securityHandler,
                this,
                Model.GxPFeature);

            _myDispatcher.Invoke(
                new System.Action(
                    () =>
                    {
                        _evaluationPropertiesViewModel.CloseRequested +=
                            (s, a) =>
                            {
                                if (model.WasChangesApplied())
                                {
                                    // Passes on whether curve type or channel inclusion changed,
                                    // so the curve filter manager can react to that case.
                                    UpdateAfterEvaluationRunPropertiesChange(
                                        model.IsCurveTypeOrChannelIncludeChanged);
                                }

                                RemoveTool(_evaluationPropertiesViewModel);
                            };
                        AddTool(_evaluationPropertiesViewModel);
                    }));
        }

        /// <summary>
        /// Has no null check, so it expects `CreateEvaluationProperties` to have run first.
        /// </summary>
        public void EvaluationPropertiesEditPerformed()
        {
            _evaluationPropertiesViewModel.EvaluationPropertyEdited();
        }

        /// <summary>
        /// Prepares the solvent correction model before its view is built on the dispatcher; this
        /// path opens the editor for the evaluation and not the one used during method application.
        /// </summary>
        private void CreateSolventCorrection()
        {
            var model = Model.SolventCorrectionModel;
            CurveFilterManager filterManager = Model.CurveFilterManager;

            model.PrepareSolventCorrection();
            _myDispatcher.Invoke(
                new System.Action(
                    () =>
                    {
                        var solventCorrectionViewModel = SolventCorrectionViewModel.CreateForEvaluation(
                            model,
                            filterManager,
                            Model.ReportPointDefinitionsEditorModel,
                            DialogService,
                            ProgressService,
                            this,
                            Model.GxPFeature);

                        solventCorrectionViewModel.CloseRequested +=
                            (s, a) =>
                            {
                                // When the editor applied changes, every item updates its pending
                                // report point edits before the tool is removed.
                                if (model.WasChangesApplied)
                                {
                                    foreach (var evalItem in _evaluationItemListItemViewModels)
                                    {
                                        evalItem.EvaluationItemViewModel.UpdatePendingReportPointEdits();
                                    }
                                }

                                RemoveTool(solventCorrectionViewModel);
                            };
                        AddTool(solventCorrectionViewModel);
                    }));
        }

        /// <summary>
        /// Solvent correction report point edits go through the same update as report point
        /// definition commits.
        /// </summary>
        public void SolventCorrectionReportPointEdited()
        {
            UpdateAfterReportPointDefinitionEdits();
        }

        public bool AreSolventCorrectionReportPointSettingsOK(double timeBeforeStop, int window)
        {
            // Report point settings for solvent correction from EvaluationViewModel (no validation)
            return true;
        }

        public bool AreBaselineSolventCorrectionReportPointSettingsOK(double timeBeforeStop, int window)
        {
            // BaselineReport point settings for solvent correction from EvaluationViewModel (no validation)
            return true;
        }

        /// <summary>
        /// The method dialog gets a fresh model from the evaluation model each time it opens.
        /// </summary>
        private void CreateEvaluationMethod()
        {
            var createEvaluationMethodViewModel = new EvaluationMethodDialogViewModel(
                Model.CreateEvaluationMethodModel(),
                this,
                Model.GxPFeature);

            _myDispatcher.Invoke(
                new System.Action(
                    () =>
                    {
                        createEvaluationMethodViewModel.CloseRequested +=
                            (s, a) => RemoveTool(createEvaluationMethodViewModel);
                        AddTool(createEvaluationMethodViewModel);
                    }));
        }

        /// <summary>
        /// The export tool is built on the dispatcher and shares the live item collection and the
        /// export-related services.
        /// </summary>
        private void CreateEvaluationExport()
        {
            _myDispatcher.Invoke(
                new System.Action(
                    () =>
                    {
                        var evaluationExportToolViewModel =
                            new EvaluationExportToolViewModel(
                                Model,
                                EvaluationItems,
                                _myDispatcher,
                                DialogService,
                                ProgressService,
                                this,
                                _securityHandler,
                                _connectionStringParser,
                                Model.GxPFeature,
                                _evaluationUnsavedChangesCheckerViewModel
                                );

                        evaluationExportToolViewModel.CloseRequested +=
                            (s, a) => RemoveTool(evaluationExportToolViewModel);
                        AddTool(evaluationExportToolViewModel);
                    }));
        }

        /// <summary>
        /// The ReportTool item type selects a PowerPoint report; any other value selects PDF.
        /// </summary>
        private void CreateReportTool(EvaluationItemType evaluationItemType)
        {
            ReportType reportType = evaluationItemType == EvaluationItemType.ReportTool
                ? ReportType.PowerPoint
                : ReportType.PDF;
            _myDispatcher.Invoke(
                new System.Action(
                    () =>
                    {
                        var reportToolViewModel =
                            new ReportToolViewModel(
                                reportType,
                                Model,
                                EvaluationItems,
                                _myDispatcher,
                                Model.EvaluationPropertiesDataProvider.EvaluationMetadata.Name,
                                _connectionStringParser,
                                _evaluationUnsavedChangesCheckerViewModel,
                                DialogService,
                                ProgressService,
                                _securityHandler);

                        reportToolViewModel.CloseRequested +=
                            (s, a) => RemoveTool(reportToolViewModel);
                        AddTool(reportToolViewModel);
                    }));
        }

        /// <summary>
        /// The marker templates model is passed for two of the editor's parameters.
        /// </summary>
        private void CreateCurveMarkerDefinitions()
        {
            var editorViewModel = new MarkerDefinitionsEditDialogViewModel(
                Model.MarkerManager,
                Model.MarkerTemplatesModel,
                Model.MarkerTemplatesModel,
                DialogService,
                this,
                Model.GxPFeature);

            _myDispatcher.Invoke(
                new System.Action(
                    () =>
                    {
                        editorViewModel.CloseRequested +=
                            (s, a) => RemoveTool(editorViewModel);
                        AddTool(editorViewModel);
                    }));
        }

        /// <summary>
        /// The audit trail viewer reads from the model's audit trail provider and closes like any
        /// other tool.
        /// </summary>
        private void CreateAuditTrail()
        {
            IAuditTrailProvider auditTrailProvider = Model.AuditTrailProvider;
            var auditTrailViewModel = new AuditTrailViewModel(auditTrailProvider, Model.GxPFeature);
            _myDispatcher.Invoke(
                new System.Action(
                    () =>
                    {
                        auditTrailViewModel.CloseRequested +=
                            (s, a) => RemoveTool(auditTrailViewModel);
                        AddTool(auditTrailViewModel);
                    }));
        }

        /// <summary>
        /// The prediction models editor is built on the dispatcher; while it is shown,
        /// `UpdateDatabaseQueries` refreshes its queries.
        /// </summary>
        private void CreatePredictionModels()
        {
            _myDispatcher.Invoke(
                new System.Action(
                    () =>
                    {
                        var predictionModelsToolViewModel = new PredictionModelsEditorViewModel(
                            Model.MachineLearningForPredictionModelsEditorDataManager,
                            Model.GxPFeature,
                            DialogService,
                            ProgressService,
                            _serviceModeManager);

                        predictionModelsToolViewModel.CloseRequested +=
                            (s, a) => RemoveTool(predictionModelsToolViewModel);
                        AddTool(predictionModelsToolViewModel);
                    }));
        }

        /// <summary>
        /// Committed marker definition edits flag every item as having pending marker updates.
        /// </summary>
        void IMarkerDefinitionsEditorViewModelCallback.MarkerDefinitionEditsCommitted()
        {
            UpdateAfterMarkerDefinitionEdits();
        }

        /// <summary>
        /// Restores the selection from before the tool opened, then removes and disposes the tool;
        /// the restore comes first, while the tool is still in `TempItems`.
        /// </summary>
        private void RemoveTool(EvaluationToolViewModelBase evaluationToolViewModelBase)
        {
            _logger.Info(
                string.Format(
                    CultureInfo.CurrentCulture,
                    "Removing evaluation tool {0}.",
                    evaluationToolViewModelBase.Name));
            EvaluationToolOnCloseRequested();
            TempItems.Remove(evaluationToolViewModelBase);
            DisposeTool(evaluationToolViewModelBase);
        }

        /// <summary>
        /// Removes the tool from `TempItems` and then disposes it.
        /// </summary>
        private void DisposeTool(EvaluationToolViewModelBase evaluationToolViewModelBase)
        {
            TempItems.Remove(evaluationToolViewModelBase);
            evaluationToolViewModelBase.Dispose();
        }

        /// <summary>
        /// Disposes any open tool before adding the new one, so only one tool is open. The callback
        /// is set before `IsActive` is set to true, so the activation reaches `IsActiveChanged` and
        /// the tool becomes the shown item.
        /// </summary>
        private void AddTool(EvaluationToolViewModelBase evaluationToolViewModelBase)
        {
            _logger.Info(
                string.Format(CultureInfo.CurrentCulture, "Adding evaluation tool {0}.",
                              evaluationToolViewModelBase.Name));
            DisposeTempItems();
            TempItems.Add(evaluationToolViewModelBase);
            evaluationToolViewModelBase.SetActiveChangedCallback(this);
            evaluationToolViewModelBase.IsActive = true;
        }

        /// <summary>
        /// If there is a report tool tab displayed it is deactivated and activated again.
        /// </summary>
        public void DeactivateAndActivateReportTool()
        {
            // Only the first open tool is checked. Switching it off and on makes `IsActiveChanged`
            // run twice: the first call unlocks item dialogs, and the second locks them again and
            // shows the tool. This covers both PowerPoint and PDF report tools.
            EvaluationToolViewModelBase viewModelBase = TempItems.FirstOrDefault();

            if (!(viewModelBase is ReportToolViewModel))
            {
                return;
            }

            if (!viewModelBase.IsActive)
            {
                return;
            }

            viewModelBase.IsActive = false;
            viewModelBase.IsActive = true;
        }

        /// <summary>
        /// Works on a copy, because `DisposeTool` removes entries from `TempItems` while the loop
        /// runs.
        /// </summary>
        private void DisposeTempItems()
        {
            foreach (EvaluationToolViewModelBase item in TempItems.ToList())
            {
                DisposeTool(item);
            }
        }

        /// <summary>
        /// The curve filter manager is told about the variable change first, and then every item is
        /// marked as having pending variable updates.
        /// </summary>
        private void UpdateAfterVariableChange()
        {
            Model.CurveFilterManager.VariablesChanged();
            foreach (var item in _evaluationItemListItemViewModels)
            {
                item.EvaluationItemViewModel.SetHasPendingVariableEditUpdates();
            }
        }

        /// <summary>
        /// Notifies the curve filter manager and flags every item, then updates solvent correction
        /// last.
        /// </summary>
        private void UpdateAfterEvaluationRunPropertiesChange(bool isCurveTypeOrChannelIncludeChanged)
        {
            Model.CurveFilterManager.EvaluationRunPropertiesChanged(isCurveTypeOrChannelIncludeChanged);
            foreach (var item in _evaluationItemListItemViewModels)
            {
                item.EvaluationItemViewModel.SetHasPendingEvaluationRunPropertiesEditUpdates();
            }

            Model.UpdateSolventCorrection();
        }

        /// <summary>
        /// Notifies the curve filter manager, then flags every item with pending report point
        /// updates.
        /// </summary>
        private void UpdateAfterReportPointDefinitionEdits()
        {
            Model.CurveFilterManager.ReportPointDefinitionChanged();
            foreach (var item in _evaluationItemListItemViewModels)
            {
                item.EvaluationItemViewModel.SetHasPendingReportPointEditUpdates();
            }
        }

        /// <summary>
        /// Marker edits only flag the items; the curve filter manager is not notified here.
        /// </summary>
        private void UpdateAfterMarkerDefinitionEdits()
        {
            foreach (var item in _evaluationItemListItemViewModels)
            {
                item.EvaluationItemViewModel.SetHasPendingMarkerDefinitionEditUpdates();
            }
        }

        /// <summary>
        /// The first call fills the empty export model in place from the current item view models;
        /// later calls build a fresh model and merge it into the existing one.
        /// </summary>
        public void UpdateExportModel()
        {
            List<EvaluationItemViewModel> items =
                EvaluationItems.Select(viewModel => viewModel.EvaluationItemViewModel).ToList();

            var wasEvaluationPerformedOnGxpPublishedMethod = Model.IsGxPPublishedProcedure;

            if (Model.ExportModel.IsEmpty)
            {
                EvaluationExportModelCreator.Initialize(
                    Model.ExportModel,
                    items,
                    wasEvaluationPerformedOnGxpPublishedMethod,
                    Model.SolventCorrectionModel.SolventCorrectionPerformed);
            }
            else
            {
                EvaluationExportModel tmpModel = EvaluationExportModelCreator.Create(
                    items,
                    wasEvaluationPerformedOnGxpPublishedMethod,
                    Model.SolventCorrectionModel.SolventCorrectionPerformed);
                EvaluationExportModelUpdater.Update(Model.ExportModel, tmpModel);
            }
        }

        private void InitializeVariableEditorShownColumnsEntity()
        {
            // Builds a throwaway variables model only to set up the variable editor's shown
            // columns after method application.
            var variablesModel = Model.CreateVariablesModel(this, Model.GxPFeature);
            VariableEditorViewModel.InitializeShownColumnsEntity(variablesModel, DialogService, Model.GxPFeature);
        }

        /// <summary>
        /// Restores what was shown before the tool. For the home page, home becomes active again.
        /// For an evaluation item, its list button and model are reactivated and `SetSelectedItem`
        /// shows it. For any other previous value nothing is restored.
        /// </summary>
        private void EvaluationToolOnCloseRequested()
        {
            if (_oldShownItem is NewEvaluationItemViewModel)
            {
                IsNewItemActive = true;
            }
            else if (_oldShownItem is EvaluationItemViewModel oldEvaluationItemViewModel)
            {
                foreach (EvaluationItemListItemViewModel evaluationItemListItemViewModel in EvaluationItems)
                {
                    if (evaluationItemListItemViewModel.EvaluationItemViewModel == oldEvaluationItemViewModel)
                    {
                        evaluationItemListItemViewModel.IsButtonActive = true;
                        break;
                    }
                }

                oldEvaluationItemViewModel.ModelBase.IsActive = true;
                SetSelectedItem();
            }
        }

        private void Model_GlobalMarkerUpdatesConfirmationRequest(
            object sender,
            GlobalMarkerUpdatesConfirmationRequestEventArgs e)
        {
            // The message lists the affected item names, one per line, under the warning text.
            string message = "The requested curve exclusions/inclusions will discard calculations of the " +
                             "following evaluation items:";
            message += "\n";
            message += string.Join("\n", e.PendingGlobalMarkerUpdatesEvalItemNames);

            string confirmationButtonText = "_Exclude/include curve(s)";
            string cancelButtonText = "_Cancel";

            DialogResponse dialogResponse = DialogService.ShowMessageBox(
                message,
                new[] { new DialogCommandButtonViewModel(confirmationButtonText, DialogResponse.Yes, isDefault: true),
                new DialogCommandButtonViewModel(cancelButtonText, DialogResponse.No, isCancel: true) },
                DialogImage.Warning);

            // Yes confirms and No declines; any other response leaves `e.IsConfirmed` unchanged.
            switch (dialogResponse)
            {
                case DialogResponse.No:
                    e.IsConfirmed = false;
                    break;
                case DialogResponse.Yes:
                    e.IsConfirmed = true;
                    break;
            }
        }

        private void ModelMarkerAssignmentsDenied(
            object sender,
            MarkerAssignmentsDeniedEventArgs e)
        {
            // Builds one block per denied item. Example: item X with entries c1 and c2 adds "X:"
            // followed by "\tc1" and "\tc2", each on its own line.
            string message =
                "Some of the requested exclusions/inclusions were prevented by the items listed below, because the " +
                "curve is either used in Solvent Correction or in accepted/rejected series in Kinetics/Affinity.";
            message += "\n";
            foreach (string evalItemName in e.DeniedAssignments.Keys)
            {
                message += "\n" + evalItemName + ":";
                foreach (string additionalInfo in e.DeniedAssignments[evalItemName])
                {
                    message += "\n" + "\t" + additionalInfo;
                }
            }

            DialogService.ShowMessageBoxInfo(message);
        }

        /// <summary>
        /// The model's request to edit marker definitions is routed to the home view model, which
        /// shows marker creation.
        /// </summary>
        private void Model_EditMarkerDefinitionsRequest(object sender, EventArgs e)
        {
            NewEvaluationItemViewModel.ShowCreateCurveMarkers();
        }

        /// <summary>
        /// Adds the entry and subscribes to it; `RemoveItemModelAndViewModel` unsubscribes from the
        /// same three events.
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
        /// Cancel is both the default and the cancel button, so only an explicit Remove returns
        /// true.
        /// </summary>
        private bool QueryRemoveItem(string name)
        {
            string message = "Are you sure you want to remove the item\n" + name + "?";
            string confirmationButtonText = "_Remove";
            string cancelButtonText = "_Cancel";

            DialogResponse dialogResponse = DialogService.ShowMessageBox(
                message,
                new[] { new DialogCommandButtonViewModel(confirmationButtonText, DialogResponse.Yes),
                new DialogCommandButtonViewModel(cancelButtonText, DialogResponse.No, isCancel: true, isDefault: true) },
                DialogImage.Question);

            return dialogResponse == DialogResponse.Yes;
        }

        /// <summary>
        /// Switches to home first, so the removed item is no longer shown, then unsubscribes,
        /// removes the entry and its model, and disposes the entry.
        /// </summary>
        private void RemoveItemModelAndViewModel(EvaluationItemListItemViewModel listItemViewModel)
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
        /// The model can raise this event from another thread, so the new entry is created and
        /// shown through the UI dispatcher; the new item becomes the active and shown item.
        /// </summary>
        private void NewEvaluationItemAddedHandler(object sender, EvaluationItemEventArgs e)
        {
            _myDispatcher.Invoke(
                new System.Action(
                    () =>
                    {
                        var viewModel = new EvaluationItemListItemViewModel(
                            this,
                            e.Item,
                            EvaluationItemViewModelHandler.CreateEvaluationItemViewModel(e.Item),
                            _validationEvaluationItemName,
                            ProgressService,
                            Model.AuditTrailLogger,
                            DialogService);

                        AddItemViewModel(viewModel);
                        viewModel.IsButtonActive = true;
                        ShownItem = viewModel.EvaluationItemViewModel;
                        IsNewItemActive = false;
                    }));
        }

        /// <summary>
        /// Asks every list entry to set itself inactive.
        /// </summary>
        public void SetAllItemsToInactive()
        {
            foreach (EvaluationItemListItemViewModel itemListItemViewModel in EvaluationItems)
            {
                itemListItemViewModel.SetToInactive();
            }
        }

        public void IsActiveChanged(EvaluationItemListItemViewModel sender)
        {
            EvaluationItemListItemViewModel_IsActiveChangedHandler(sender);
        }

        /// <summary>
        /// Only activation matters: when an entry's button turns off, the shown item stays as it
        /// is.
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
            // Item dialogs are locked only while an export, audit trail, method or report tool is
            // active. Any other tool, or any deactivation, unlocks them, because this runs on both
            // kinds of change.
            bool lockDialogs = sender.IsActive && (sender.EvaluationItemType == EvaluationItemType.Export ||
                                   sender.EvaluationItemType == EvaluationItemType.AuditTrail ||
                                   sender.EvaluationItemType == EvaluationItemType.CreateMethod ||
                                   sender.EvaluationItemType == EvaluationItemType.ReportTool ||
                                   sender.EvaluationItemType == EvaluationItemType.ReportToolPdf);
            
            foreach (var evalItemListItemVm in EvaluationItems)
            {
                evalItemListItemVm.EvaluationItemViewModel.LockDialogs(lockDialogs);
            }
            
            if (!sender.IsActive)
            {
                return;
            }

            // Turns off every item button so no item looks selected while the tool is shown.
            foreach (var item in EvaluationItems)
            {
                if (item.IsButtonActive)
                {
                    item.IsButtonActive = false;
                }
            }
            
            ShownItem = sender;
            IsNewItemActive = false;
        }

        /// <summary>
        /// Removes the item only after the user confirms in the dialog.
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
        /// Marks the entry as shown in its own window; if it was the active item in the main area,
        /// it is deactivated and home is shown. The flag is cleared when that window asks to close.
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

            listItemViewModel.EvaluationItemViewModel.RequestClosed += delegate
                {
                    listItemViewModel.IsShownInOwnWindow = false;
                };
        }

        private void CloneItemHandler(object sender, EventArgs e)
        {
            CloneItem((EvaluationItemListItemViewModel)sender);
        }

        /// <summary>
        /// The source item's model is deactivated before its clone is added to the model.
        /// </summary>
        private void CloneItem(EvaluationItemListItemViewModel item)
        {
            item.EvaluationItemModel.IsActive = false;
            Model.AddClonedEvaluationItem(item.EvaluationItemModel.CloneItemEntity());
        }

        public void SetCurrentHelpContext()
        {
            // Each call replaces the help context with the topic for the item that is shown now.
            _help.CurrentContext = new HelpTopicContext(FindHelpTopic());
        }

        /// <summary>
        /// Checks run in order and the first match wins. Kinetics/affinity items prefer their view
        /// model's own topic, the report tool supplies its own topic, the properties editor depends
        /// on its inner page, and anything unmatched gets the general evaluation topic.
        /// </summary>
        private string FindHelpTopic()
        {
            if (_shownItem is NewEvaluationItemViewModel)
            {
                return HelpTopics.HelpTopicNewEvaluationItem;
            }

            if (EvaluationItemViewModelHandler.IsSensorgram(_shownItem))
            {
                return HelpTopics.HelpTopicSensorgram;
            }

            if (EvaluationItemViewModelHandler.IsPlot(_shownItem))
            {
                return HelpTopics.HelpTopicPlot;
            }

            if (EvaluationItemViewModelHandler.IsKineticsOrAffinity(_shownItem))
            {
                return (_shownItem as KineticsAffinityViewModel)?.HelpTopic ?? HelpTopics.HelpTopicKineticsAffinity;
            }

            if (EvaluationItemViewModelHandler.IsConcentrationItem(_shownItem))
            {
                return HelpTopics.HelpTopicConcentration;
            }

            if (EvaluationItemViewModelHandler.IsEpitopeBinning(_shownItem))
            {
                return HelpTopics.HelpTopicEpitopeBinning;
            }

            if (_shownItem is ReportPointDefinitionsEditorViewModel)
            {
                return HelpTopics.HelpTopicReportPointDefinitions;
            }

            if (_shownItem is VariableEditorViewModel)
            {
                return HelpTopics.HelpTopicVariableEditor;
            }

            if (_shownItem is SolventCorrectionViewModel)
            {
                return HelpTopics.HelpTopicSolventCorrectionDialog;
            }

            if (_shownItem is EvaluationExportToolViewModel)
            {
                return HelpTopics.HelpTopicExport;
            }

            if (_shownItem is ReportToolViewModel reportToolViewModel)
            {
                return reportToolViewModel.SetCurrentHelpContext();
            }

            if (_shownItem is EvaluationMethodDialogViewModel)
            {
                return HelpTopics.HelpTopicEvaluationMethodExport;
            }

            if (_shownItem is AuditTrailViewModel)
            {
                return HelpTopics.HelpTopicAuditTrailExport;
            }

            if (_shownItem is PredictionModelsEditorViewModel)
            {
                return HelpTopics.HelpTopicPredictionModelsEditsDialog;
            }

            if (_shownItem is EvaluationPropertiesViewModel evaluationPropertiesViewModel)
            {
                if (evaluationPropertiesViewModel.ShownItem is EvaluationPropertiesDetailsViewModel)
                {
                    return HelpTopics.HelpTopicEvaluationPropertiesDetailsEdits;
                }

                if (evaluationPropertiesViewModel.ShownItem is EvaluationPropertiesRunDetailsViewModel)
                {
                    return HelpTopics.HelpTopicEvaluationPropertiesRunDetailsEdits;
                }

                return HelpTopics.HelpTopicEvaluationPropertiesOverviewEdits;
            }
            
            if (_shownItem is MarkerDefinitionsEditDialogViewModel)
            {
                return HelpTopics.HelpTopicMarkerDefinitionsEditsDialog;
            }

            return HelpTopics.HelpTopicEvaluation;
        }

        /// <summary>
        /// Runs once, guarded by `_disposed`. Model events are detached before the model is
        /// disposed. Items shown in their own windows are closed before they are disposed. The item
        /// list, home page and shown item fields are cleared even when `disposing` is false, and
        /// the base class is always called.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", 
                         MessageId = "_variableEditorViewModel",
                         Justification = "It is disposed.")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", 
                         MessageId = "_evaluationPropertiesViewModel",
                         Justification = "It is disposed.")]
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    Model.NewEvaluationItemAdded -= NewEvaluationItemAddedHandler;
                    Model.GlobalMarkerUpdatesConfirmationRequest -= Model_GlobalMarkerUpdatesConfirmationRequest;
                    Model.EditMarkerDefinitionsRequest -= Model_EditMarkerDefinitionsRequest;
                    Model.MarkerAssignmentsDenied -= ModelMarkerAssignmentsDenied;
                    Model.Dispose();

                    if (_evaluationItemListItemViewModels != null)
                    {
                        foreach (EvaluationItemListItemViewModel itemViewModel in _evaluationItemListItemViewModels)
                        {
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
        /// Ignores drags of anything other than list entries; the same indices are applied to the
        /// view collection and to the model so their order stays aligned.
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
