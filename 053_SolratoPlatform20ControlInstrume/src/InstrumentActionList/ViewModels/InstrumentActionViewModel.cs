/*
 * Mirrors the control software's queue of instrument activities into RunList, where each entry is
 * a list item view model holding up to three workspace view models (running, pending, blocking)
 * built when the item is added. Control software events, subscribed in the constructor, drive the
 * list. Added activities are wrapped and selected, and updates are routed by state to the pending,
 * running, blocking or ready handling. Finished items are removed, reorders move entries and
 * remaining-time ticks refresh the running item's progress. SelectedInstrumentAction,
 * AddActivityIsChecked and CurrentWorkspaceViewModel are kept consistent with each other:
 * selecting an item shows the workspace for its current state, while checking add activity clears
 * the selection and shows the lazily built add-activity view model. The help context follows the
 * selection, and Dispose unhooks the events and disposes the owned view models, handlers and the
 * tool driver manager.
 */
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Common.Patterns.Provider;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Resources.Components.Masthead;
using Solrato.Platform20.Common.Resources.DragAndDrop;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.ApplicationManagement;
using Solrato.Platform20.Control.ApplicationManagement.InstrumentActionManagement;
using Solrato.Platform20.Control.ApplicationManagement.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityAddItem;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.Control.InstrumentControlPresentation.ChipChangeTool.ViewModels;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.Business;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.InstrumentActionHandlers;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.ViewModels;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionBlocking.ViewModels;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Models;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Notifications;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionPending.ViewModels;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionRunning.ViewModels;
using Solrato.Platform20.Control.InstrumentControlPresentation.ItemTypeHelpers;
using Solrato.Platform20.Control.InteractiveRunBusiness;
using Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.ToolDriverPresentation.ViewModels;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using InjectionType = Solrato.Platform20.Common.MethodBuilderModel.Models.InjectionType;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.ViewModels
{
    /// <summary>
    /// Class of view model to control option View
    /// </summary>
    public class InstrumentActionViewModel : ValidationBase, IItemsControlDragAndDropViewModel
    {
        private readonly IInstrumentCommandConfiguration _configuration;
        private readonly AssayManager _assayManager;
        /// <summary>
        /// Notification handler used by the add-activity handlers. It is recreated together with
        /// the add view model in the InstrumentActionAddViewModel getter and disposed there before
        /// each rebuild, and again in Dispose.
        /// </summary>
        private InstrumentActionAddActivity.Notifications.NotificationHandler _actionAddNotificationHandler;
        /// <summary>
        /// Built from the service factory in the constructor. It is handed to every pending and
        /// blocking view model, and its entry for a request is removed when that request is removed
        /// or becomes ready.
        /// </summary>
        private readonly InstrumentActionDataProvider _instrumentActionDataProvider;
        private readonly IImmobilizationLevelProvider _immobilizationLevelProvider;
        /// <summary>
        /// Provides the connected instrument's method builder configuration. It is read each time a
        /// pending view model or an interactive run view is created, so later changes in the
        /// provided data are picked up. The constructor rejects null.
        /// </summary>
        private readonly IProvider<MethodBuilderConfiguration> _connectedInstrumentConfiguration;
        private readonly IEnumerable<InjectionType> _availableInjectionTypesAnalyteCommand;
        private readonly IFeatureManager _featureManager;
        private readonly IRunMethodTemplateProvider _runMethodTemplateProvider;
        private readonly IHelpManager _help;
        /// <summary>
        /// Backing field of AddActivityIsChecked. It starts false, so the constructor's assignment
        /// of true passes the equality guard and runs the full setter.
        /// </summary>
        private bool _addActivityIsChecked;
        private readonly IMainNavigationControl _mainNavigationControl;
        private readonly NotificationManager _notificationManager;
        /// <summary>
        /// Created only in the InstrumentActionAddViewModel getter and null until then.
        /// CreateViewModelForStateRunning asks it for the view model of a started tool for
        /// ToolDriver multi-step items. The same instance is given to the handler factory used by
        /// the add view.
        /// </summary>
        private ToolDriverManager _toolDriverManager;
        private readonly IDialogService _dialogService;
        private readonly ApplicationManager _applicationManager;
        private readonly ILogHandler _logHandler;
        private readonly IServiceFactory _serviceFactory;
        private readonly Solrato.Platform20.Common.GxP.ViewModels.IShowMethodCallback _showMethodCallback;
        private readonly Solrato.Platform20.Common.SecurityManagement.SolratoSessionInfo _session;
        private readonly Solrato.Platform20.Common.SecurityManagement.Navigation.INavigator _navigator;
        private readonly CommonViewModelManager _commonViewModelManager;
        /// <summary>
        /// Backing field of InstrumentActionAddViewModel. AddAndSelectReminderTool and Dispose read
        /// this field directly, so they never trigger the lazy creation in the getter.
        /// </summary>
        private InstrumentActionAddActivity.ViewModels.InstrumentActionAddViewModel _instrumentActionAddViewModel;

        /// <summary>
        /// The view model for the add instrument activity control.
        /// </summary>
        public InstrumentActionAddActivity.ViewModels.InstrumentActionAddViewModel InstrumentActionAddViewModel
        {
            // Builds the add-activity view model lazily on first read, and again after the setter
            // has cleared it. If no application manager was supplied it stays null, which is why
            // callers such as AddActivityIsChecked use a null-conditional call on the result.
            get
            {
                if (_instrumentActionAddViewModel == null && _applicationManager != null)
                {
                    // A rebuild replaces the tool driver manager, so any previous instance is
                    // disposed first rather than left alive alongside the new one.
                    _toolDriverManager?.Dispose();
                    _toolDriverManager = new ToolDriverManager(
                        ControlSoftware,
                        _configuration,
                        Zoom,
                        _commonViewModelManager,
                        _dialogService,
                        _logHandler,
                        _assayManager,
                        _session,
                        _navigator,
                        _applicationManager.ConnectedInstrumentRackDefinitions,
                        _applicationManager.ConnectedInstrumentConfiguration,
                        _runMethodTemplateProvider);

                    // Disposed for the same reason as the tool driver manager: each rebuild
                    // creates a fresh handler bound to the same notification manager and
                    // navigation control.
                    _actionAddNotificationHandler?.Dispose();

                    _actionAddNotificationHandler = new InstrumentActionAddActivity.Notifications.NotificationHandler(_notificationManager, ControlSoftware,
                        _mainNavigationControl);
                    // The chain is handler factory, then item view model factory, then add view
                    // model. It carries the freshly created tool driver manager and notification
                    // handler into the handlers that the add view uses.
                    var viewModelFactory = new InstrumentActionAddItemViewModelFactory(new InstrumentActionHandlerFactory(
                            _toolDriverManager, _actionAddNotificationHandler, _mainNavigationControl, ControlSoftware), ControlSoftware,
                        _dialogService);
                    // Tools come from the application manager's connected instrument tools.
                    // Activity data access goes through a new InstrumentActionDataManager built
                    // from the service factory.
                    _instrumentActionAddViewModel = new InstrumentActionAddViewModel(_mainNavigationControl, ControlSoftware, _applicationManager.ConnectedInstrumentTools,
                        new InstrumentActionDataManager(_serviceFactory), viewModelFactory, _featureManager);
                }

                // Returns the cached instance when one exists. It returns null only when no
                // application manager was supplied.
                return _instrumentActionAddViewModel;
            }
            // Plain assignment, with no dispose and no change notification. Assigning null makes
            // the next read of the getter build a new view model and a new tool driver manager.
            set
            {
                _instrumentActionAddViewModel = value;
            }
        }
        /// <summary>
        /// Property to check if add activity view is checked
        /// </summary>
        public bool AddActivityIsChecked
        {
            get { return _addActivityIsChecked; }
            set
            {
                // Returns early when nothing changes. This also keeps the setter from raising a
                // notification again when the SelectedInstrumentAction setter turns the flag off
                // while it is already off.
                if (_addActivityIsChecked == value)
                {
                    return;
                }

                _addActivityIsChecked = value;

                // Only checking changes the workspace. When the flag is cleared, the workspace is
                // left to whoever cleared it, normally the SelectedInstrumentAction setter, which
                // sets it right after.
                if (_addActivityIsChecked)
                {
                    // The selection must be cleared before the workspace is assigned. The
                    // SelectedInstrumentAction setter resets CurrentWorkspaceViewModel to null, so
                    // the reverse order would wipe out the add view that was just shown.
                    SelectedInstrumentAction = null;
                    // Reading the property here is what triggers the lazy construction of the add
                    // view model and tool driver manager on first use.
                    CurrentWorkspaceViewModel = InstrumentActionAddViewModel;
                    InstrumentActionAddViewModel?.RefreshToolTip();
                }

                // The notification is raised in both directions, after any workspace change made
                // above.
                RaisePropertyChanged(() => AddActivityIsChecked);
            }
        }

        /// <summary>
        /// The view model of the currently selected workspace.
        /// </summary>
        public object CurrentWorkspaceViewModel
        {
            // Holds either an add view, running, pending or blocking view model, or null, which is
            // why it is typed as object. Equality is reference equality.
            get { return _selectedViewModel; }
            set
            {
                // Skipping equal values avoids redundant change notifications, for example when
                // SelectedInstrumentAction re-applies the same workspace.
                if (_selectedViewModel == value)
                {
                    return;
                }

                _selectedViewModel = value;
                RaisePropertyChanged(() => CurrentWorkspaceViewModel);
            }
        }

        /// <summary>
        /// Returns whether an interactive run is currently active.
        /// </summary>
        public bool InteractiveRunActive
        {
            // The setter raises no change notification. InteractiveRunChanged raises it explicitly
            // after each assignment.
            get { return _interactionRunActive; }
            set { _interactionRunActive = value; }
        }

        /// <summary>
        /// The currently selected instrument action in the list.
        /// </summary>
        public InstrumentActionListItemViewModel SelectedInstrumentAction
        {
            get { return _selectedInstrumentAction; }
            // The full sequence runs even when the same item is assigned again.
            // HandleSelectionOnInstrumentActionRunningOrBlocking relies on this to rebuild the
            // workspace after the item changes state.
            set
            {
                // Cleared first so that, when SetWorkspaceForSelectedListItem finds no matching
                // state or view model, the workspace ends up empty instead of showing the previous
                // item's view.
                CurrentWorkspaceViewModel = null;
                _selectedInstrumentAction = value;

                if (_selectedInstrumentAction != null)
                {
                    // Marks the item selected and switches off add activity. This keeps the
                    // invariant that a selected list item and the checked add view never coexist.
                    _selectedInstrumentAction.IsSelected = true;
                    AddActivityIsChecked = false;
                }
                else
                {
                    // Assigning null does not check add activity. Callers that want the add view,
                    // such as HandleSelectionOnInstrumentActionRemoved, set AddActivityIsChecked
                    // themselves afterwards.
                    DeselectAllInstrumentActionViewModels();
                }

                // Runs after the new value is stored, because it reads SelectedInstrumentAction to
                // pick the state-specific view.
                SetWorkspaceForSelectedListItem();
                SetSelectedHelpContent();
                RaisePropertyChanged(() => SelectedInstrumentAction);
            }
        }

        /// <summary>
        /// Source of the activity events, the queue operations (reorder, run-time updates) and the
        /// online state. The listener methods skip subscription when it is null.
        /// </summary>
        private IControlSoftware ControlSoftware { get; }
        private object _selectedViewModel;
        /// <summary>
        /// The ObservableCollection of the Run List.
        /// </summary>
        public ObservableCollection<InstrumentActionListItemViewModel> RunList { get; private set; }

        private bool _interactionRunActive;
        /// <summary>
        /// Currently running action in hthe tasklist
        /// </summary>
        public InstrumentActionListItemViewModel CurrentlyRunningAction { get; set; }

        private InstrumentActionListItemViewModel _selectedInstrumentAction;

        /// <summary>
        /// Per-type logger from the shared LogManager. It is used for the error paths where a
        /// notified activity has no matching entry.
        /// </summary>
        private ILogger Logger { get; }

        /// <summary>
        /// Constructor of class InstrumentActionViewModel
        /// </summary>
        /// <param name="mainNavigationViewModel">The navigation control view model.</param>
        /// <param name="notificationManager">The notification manager.</param>
        /// <param name="assayManager">The assay manager.</param>
        /// <param name="configuration">instrument command configuration</param>
        /// <param name="serviceFactory">The service factory.</param>
        /// <param name="showMethodCallback">callback for method view</param>
        /// <param name="zoom">the zoom control</param>
        /// <param name="controlSoftware">the control software</param>
        /// <param name="dialogService">the dialog service</param>
        /// <param name="applicationManager">The application manager.</param>
        /// <param name="logHandler">The log handler.</param>
        /// <param name="session">The session.</param>
        /// <param name="navigator">The navigator.</param>
        /// <param name="commonViewModelManager">The common view model manager.</param>
        /// <param name="immobilizationLevelProvider">The immobilization level provider.</param>
        /// <param name="connectedInstrumentConfiguration">provider for the connected instrument configuration</param>
        /// <param name="availableInjectionTypesAnalyteCommand">Instance containing available injection types for analyte command</param>
        /// <param name="featureManager">The features manager.</param>
        /// <param name="runMethodTemplateProvider">The run method template provider.</param>
        /// <param name="help">The help manager.</param>
        public InstrumentActionViewModel(IMainNavigationControl mainNavigationViewModel,
            NotificationManager notificationManager,
            AssayManager assayManager,
            IInstrumentCommandConfiguration configuration,
            IServiceFactory serviceFactory,
            Solrato.Platform20.Common.GxP.ViewModels.IShowMethodCallback showMethodCallback,
            IZoomControl zoom,
            IControlSoftware controlSoftware,
            IDialogService dialogService,
            ApplicationManager applicationManager,
            ILogHandler logHandler,
            Solrato.Platform20.Common.SecurityManagement.SolratoSessionInfo session,
            Solrato.Platform20.Common.SecurityManagement.Navigation.INavigator navigator,
            CommonViewModelManager commonViewModelManager,
            IImmobilizationLevelProvider immobilizationLevelProvider,
            IProvider<MethodBuilderConfiguration> connectedInstrumentConfiguration,
            IEnumerable<InjectionType> availableInjectionTypesAnalyteCommand,
            IFeatureManager featureManager,
            IRunMethodTemplateProvider runMethodTemplateProvider,
            IHelpManager help)
        {
            // Only connectedInstrumentConfiguration and featureManager are rejected when null;
            // every other dependency is stored as given.
            _help = help;
            _configuration = configuration;
            _assayManager = assayManager;
            Logger = LogManager.Instance.GetLogger(GetType());
            _dialogService = dialogService;
            _applicationManager = applicationManager;
            _logHandler = logHandler;
            _session = session;
            _navigator = navigator;
            _commonViewModelManager = commonViewModelManager;
            ControlSoftware = controlSoftware;
            _mainNavigationControl = mainNavigationViewModel;
            _serviceFactory = serviceFactory;
            _showMethodCallback = showMethodCallback;
            Zoom = zoom;
            _notificationManager = notificationManager;
            // This handler serves the list itself, for failed-activity notifications. It is
            // separate from the add-activity handler created in the InstrumentActionAddViewModel
            // getter.
            NotificationHandler = new InstrumentActionList.Notifications.NotificationHandler(notificationManager, ControlSoftware, _mainNavigationControl);
            RunList = new ObservableCollection<InstrumentActionListItemViewModel>();
            _instrumentActionDataProvider = new InstrumentActionDataProvider(serviceFactory);
            _immobilizationLevelProvider = immobilizationLevelProvider;
            _connectedInstrumentConfiguration = connectedInstrumentConfiguration ?? throw new ArgumentNullException(nameof(connectedInstrumentConfiguration));
            _availableInjectionTypesAnalyteCommand = availableInjectionTypesAnalyteCommand;
            _featureManager = featureManager ?? throw new ArgumentNullException(nameof(featureManager));
            _runMethodTemplateProvider = runMethodTemplateProvider;
            // From this point on, control software events can arrive and modify RunList.
            AddControlSoftwareEventListeners();

            // SelectedInstrumentAction is always null at this point, so construction always ends
            // with add activity checked. Through that setter this builds the add view model and
            // tool driver manager whenever an application manager was supplied.
            CurrentWorkspaceViewModel = null;
            if (SelectedInstrumentAction == null)
            {
                AddActivityIsChecked = true;
            }
        }

        /// <summary>
        /// A handler to process received notifications and sets notification parameters.
        /// </summary>
        public Notifications.NotificationHandler NotificationHandler { get; private set; }

        /// <summary>
        /// Selects the currently running action inside the action list
        /// </summary>
        public void SelectRunningItem()
        {
            // When nothing is running, CurrentlyRunningAction is null and this clears the
            // selection instead.
            SelectedInstrumentAction = CurrentlyRunningAction;
        }

        /// <summary>
        /// Adds a new instance of reminder tool to the collection and selects it in the action add control.
        /// </summary>
        /// <param name="reminderToolType"><see cref="ReminderToolType"/> The reminder tool type.</param>
        public void AddAndSelectReminderTool(ReminderToolType reminderToolType)
        {
            // Does nothing until the add view model has been built, and does not build it here.
            if (_instrumentActionAddViewModel == null)
            {
                return;
            }

            // Returns whether a reminder tool was actually added.
            var addedReminderTool = _instrumentActionAddViewModel.AddReminderTool(reminderToolType);

            if (addedReminderTool)
            {
                // The last entry of RunList is taken as the newly added tool, so this relies on
                // the tool's list item having been appended by the time AddReminderTool returns
                // true.
                SelectedInstrumentAction = RunList[RunList.Count - 1];
            }
        }

        /// <summary>
        /// Returns the instrument action view model for a given <see cref="IInstrumentActivityQueuedRequest"/> instrument activity.
        /// </summary>
        /// <param name="listItem">The instrument action.</param>
        /// <returns>The instrument action list item view model.</returns>
        public InstrumentActionListItemViewModel InstrumentActionViewModelOf(IInstrumentActivityQueuedRequest listItem)
        {
            // Matches on RequestId, not on reference, so any request object with the same id finds
            // the entry. It returns the first match, or null when the request has no entry.
            return RunList.Where(v => v.InstrumentActivityListItem.RequestId == listItem.RequestId).ToList().FirstOrDefault();
        }

        /// <summary>
        /// Adds the control software event listeners.
        /// </summary>
        private void AddControlSoftwareEventListeners()
        {
            // Without control software, no list events are received and the list stays as it is.
            if (ControlSoftware == null)
            {
                return;
            }

            // The five queue events map one to one onto the handler methods further down.
            ControlSoftware.InstrumentActivityAdded += InstrumentActivityListItemAdded;
            ControlSoftware.InstrumentActivityUpdated += InstrumentActivityListItemUpdated;
            ControlSoftware.InstrumentActivityRemovedOnRequest += InstrumentActivityListItemRemovedOnRequest;
            ControlSoftware.InstrumentActivityReordered += InstrumentActivityListItemReordered;
            ControlSoftware.ActivityRemainingTimeChanged += InstrumentActivityRemainingTimeChanged;

            // Online changes only trigger a change notification for IsInstrumentOnline, which
            // reads the value from the control software itself.
            ControlSoftware.Instrument.IsOnlineChanged += InstrumentOnIsOnlineChanged;
        }

        /// <summary>
        /// Sets current workspace view model based on current selected item in task list
        /// </summary>
        private void SetWorkspaceForSelectedListItem()
        {
            // With no selection the workspace stays null, as set by the caller.
            if (SelectedInstrumentAction == null)
            {
                return;
            }

            var multistepListItem =
                SelectedInstrumentAction.InstrumentActivityListItem as InstrumentActivityQueuedRequestMultiStep;
            // Multi-step items always show their running view, whatever their state.
            if (multistepListItem != null)
            {
                DisplayWorkspaceViewForSelectedItemRunning();
                return;
            }

            // Completed, Aborted, Failed and any other state have no case here, so the workspace
            // stays empty for them.
            switch (SelectedInstrumentAction.InstrumentActivityListItem.State)
            {
                case InstrumentActivityRequestState.ReadyToBeSent:
                case InstrumentActivityRequestState.UserActionRequired:
                case InstrumentActivityRequestState.QueueStopped:
                    DisplayWorkspaceViewForSelectedItemPending();
                    break;
                case InstrumentActivityRequestState.Running:
                    DisplayWorkspaceViewForSelectedItemRunning();
                    break;
                case InstrumentActivityRequestState.QueueBlocked:
                    DisplayWorkspaceViewForSelectedItemBlocking();
                    break;
            }
        }

        /// <summary>
        /// Removes the control software event listeners.
        /// </summary>
        private void RemoveControlSoftwareEventListeners()
        {
            if (ControlSoftware == null)
            {
                return;
            }

            ControlSoftware.InstrumentActivityAdded -= InstrumentActivityListItemAdded;
            ControlSoftware.InstrumentActivityUpdated -= InstrumentActivityListItemUpdated;
            ControlSoftware.InstrumentActivityRemovedOnRequest -= InstrumentActivityListItemRemovedOnRequest;
            ControlSoftware.InstrumentActivityReordered -= InstrumentActivityListItemReordered;
            ControlSoftware.ActivityRemainingTimeChanged -= InstrumentActivityRemainingTimeChanged;

            ControlSoftware.Instrument.IsOnlineChanged -= InstrumentOnIsOnlineChanged;
        }

        /// <summary>
        /// Create a view object for the state running.
        /// </summary>
        /// <param name="instrumentActivityListItem">The instrument action.</param>
        /// <returns>The instrument action.</returns>
        private object CreateViewModelForStateRunning(IInstrumentActivityQueuedRequest instrumentActivityListItem)
        {
            // Called once per item, when it is added and before it runs. The result is stored as
            // the item's running workspace. It returns null for action types and multi-step types
            // without a case, and for an interactive run without method parameters.
            object viewModel = null;

            var multiStepListItem = instrumentActivityListItem as InstrumentActivityQueuedRequestMultiStep;
            if (multiStepListItem != null)
            {
                switch (multiStepListItem.MultiStepType)
                {
                    case MultiStepActivityType.ToolDriver:
                        {
                            // Tool driver items get the view model that the tool driver manager
                            // has for the started tool with this RequestId. This requires the
                            // manager to exist already, which happens once the add view model has
                            // been built.
                            viewModel = _toolDriverManager.GetCurrentlyStartedToolViewModel(multiStepListItem.RequestId, _mainNavigationControl, _notificationManager);
                            break;
                        }
                    case MultiStepActivityType.ChangeChip:
                        {
                            // The change chip view model is created here and also registered as
                            // the item's multi-step driver callback, so the same object is both
                            // shown and called back.
                            var unloadLoadChipViewModel = new ChangeChipToolMainViewModel(multiStepListItem,
                                ControlSoftware, _dialogService, _notificationManager, _mainNavigationControl, _serviceFactory);
                            multiStepListItem.MultiStepDriverCallback = unloadLoadChipViewModel;
                            viewModel = unloadLoadChipViewModel;
                            break;
                        }
                }
            }
            else
            {
                switch (instrumentActivityListItem.ActionType)
                {
                    case RunTypeEnumeration.Mdl:
                    case RunTypeEnumeration.MethodBuilder:
                    case RunTypeEnumeration.Immobilization:
                    case RunTypeEnumeration.Griffin:
                        {
                            // The method stays null when the queue manager provides no method run
                            // parameters. The RunViewModel is then built without a method.
                            Method method = null;
                            if (instrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun() != null)
                            {
                                var instrumentActivityParametersRun =
                                        instrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun();
                                if(instrumentActivityParametersRun != null)
                                method = (Method)instrumentActivityParametersRun.MethodModel;
                            } 

                            // Injection control support is passed as true only for Immobilization
                            // runs.
                            var runViewModel = new RunViewModel(
                                _mainNavigationControl, 
                                null, 
                                method, 
                                _assayManager, 
                                null, 
                                _showMethodCallback, 
                                Zoom, 
                                ControlSoftware,
                                _session,
                                _navigator,
                                _dialogService,
                                _logHandler,
                                new Interfaces.CycleSelector.CycleSelector(),
                                null,
                                isInjectionControlSupported: instrumentActivityListItem.ActionType == RunTypeEnumeration.Immobilization,
                                false,
                                runMethodTemplateProvider: _runMethodTemplateProvider,
                                DoNothingSaveService.SupportingSaving);
                            
                            // Injection control is shown unless the method's first immobilization
                            // step is of type AimFor. If there is no method or no immobilization
                            // step, immob is null, the comparison is true, and the control is
                            // shown.
                            if (instrumentActivityListItem.ActionType == RunTypeEnumeration.Immobilization)
                            {
                                var immob = method?.AssaySteps?.OfType<AssayStepImmobilization>().FirstOrDefault();
                                runViewModel.RunOverlay.ShowInjectionControl = immob?.ImmobilizationStepType != ImmobilizationStepType.AimFor;
                            }

                            var parameter = instrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun();   // Fetch this once instead of ...

                            // A first registration makes the run view model the callback. An
                            // existing callback is kept and wrapped together with the new view
                            // model in a MethodRunCallbackSplitter, so both remain connected.
                            if (parameter.Callback == null) // ... constantly re-checking this
                            {
                                parameter.Callback = runViewModel;
                            }
                            else
                            {
                                parameter.Callback = new MethodRunCallbackSplitter(parameter.Callback, runViewModel);
                            }

                            viewModel = runViewModel;
                            break;
                        }
                    case RunTypeEnumeration.ToolDriver:
                    case RunTypeEnumeration.Prime:
                    case RunTypeEnumeration.SetCurrentRackTray:
                    case RunTypeEnumeration.ChangeBufferPosition:
                        {
                            // Tool driver, prime, rack tray and buffer position activities all
                            // share one generic running view.
                            viewModel = new InstrumentActionRunningViewModel(_logHandler, ControlSoftware, instrumentActivityListItem);
                            break;
                        }
                    case RunTypeEnumeration.InteractiveRun:
                        // The help content is refreshed as soon as an interactive run item is
                        // being built.
                        SetSelectedHelpContent();

                        Method methodForOpenMethod = null;
                        // The configuration is read even when there are no parameters. It supplies
                        // the capabilities and rack types for the interactive run model below.
                        var connectedMethodBuilderConfiguration = _connectedInstrumentConfiguration.GetData();

                        var instrumentActivityParameterOpenMethod = instrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun();
                        if (instrumentActivityParameterOpenMethod != null)
                        {
                            methodForOpenMethod = (Method) instrumentActivityParameterOpenMethod.MethodModel;
                        }
                        
                        // Without method run parameters no interactive view model is created and
                        // the item has no running workspace.
                        if (instrumentActivityParameterOpenMethod != null)
                        {
                            // One router object serves both as the interactive run handler and as
                            // the callback on the activity parameters. It is also handed to the
                            // model, so the instrument side and the model are linked through it.
                            var runRouter = new InteractiveRunInstrumentCallRouter();

                            var interactiveRunModel = InteractiveRunModelFactory.Create(methodForOpenMethod,
                                connectedMethodBuilderConfiguration,
                                connectedMethodBuilderConfiguration.SystemConfiguration.Capabilities,
                                runRouter, 
                                new RackDefinitions(connectedMethodBuilderConfiguration.SystemConfiguration.RackConfiguration.SupportedRackTypes),
                                ControlSoftware.InjectionStopper, 
                                _runMethodTemplateProvider,
                                _dialogService,
                                _notificationManager,
                                false);

                            instrumentActivityParameterOpenMethod.InteractiveRunHandler = runRouter;
                            instrumentActivityParameterOpenMethod.InteractiveRunCallback = runRouter;

                            var interactiveRunViewModel = new InteractiveRunViewModel(interactiveRunModel, _availableInjectionTypesAnalyteCommand);

                            // Unlike the method run case, this RunViewModel carries the
                            // interactive model and its view model and passes true for both flags.
                            var runViewModelForOpenMethod = new RunViewModel(
                                _mainNavigationControl, 
                                null, 
                                methodForOpenMethod, 
                                _assayManager, 
                                null, 
                                _showMethodCallback, 
                                Zoom, 
                                ControlSoftware,
                                _session,
                                _navigator,
                                _dialogService,
                                _logHandler,
                                interactiveRunModel,
                                interactiveRunViewModel,
                                true, 
                                true,
                                _runMethodTemplateProvider,
                                DoNothingSaveService.SupportingSaving);

                            viewModel = runViewModelForOpenMethod;

                            // The availability object is built around the run overlay and then
                            // given to the interactive view model, so that view model can consult
                            // the overlay.
                            var injectionControlAvailability = new InjectionControlAvailability(runViewModelForOpenMethod.RunOverlay);
                            interactiveRunViewModel.InjectionControlAvailability = injectionControlAvailability;
                            runViewModelForOpenMethod.RunOverlay.ResponseRulerVisible = true;
                            runViewModelForOpenMethod.RunOverlay.AlignmentRulerVisible = true;
                            // Here the callback is replaced outright, not combined with a splitter
                            // as for method runs.
                            instrumentActivityParameterOpenMethod.Callback = runViewModelForOpenMethod;
                        }
                        break;
                }
            }
            
            return viewModel;
        }

        /// <summary>
        /// The Zoom control
        /// </summary>
        public IZoomControl Zoom { get; }

        /// <summary>
        /// Create a view object for the state pending.
        /// </summary>
        /// <param name="instrumentActivityListItem">The instrument action.</param>
        /// <returns>The instrument action.</returns>
        private InstrumentActionPendingViewModel CreateViewModelForStatePending(IInstrumentActivityQueuedRequest instrumentActivityListItem)
        {
            // Built at add time for every item. Dependencies include the command configuration
            // from the connected instrument configuration, which is read through GetData twice in
            // one call.
            InstrumentActionPendingViewModel viewModel = null;

            if (instrumentActivityListItem != null)
            {
                viewModel = new InstrumentActionPendingViewModel(ControlSoftware, _dialogService, _assayManager, instrumentActivityListItem, _connectedInstrumentConfiguration.GetData().MethodBuilderInstrumentConfiguration.CommandConfiguration, _immobilizationLevelProvider, _instrumentActionDataProvider, _connectedInstrumentConfiguration.GetData());
            }

            return viewModel;
        }

        /// <summary>
        /// Create a view object for the state blocking.
        /// </summary>
        /// <param name="instrumentActivityListItem">The instrument action.</param>
        /// <returns>The instrument action.</returns>
        private InstrumentActionBlockingViewModel CreateViewModelForStateBlocking(IInstrumentActivityQueuedRequest instrumentActivityListItem)
        {
            // Built at add time as well, so each item always holds a blocking view model, whether
            // or not it ever blocks.
            InstrumentActionBlockingViewModel viewModel = null;

            if (instrumentActivityListItem != null)
            {
                viewModel = new InstrumentActionBlockingViewModel(instrumentActivityListItem, ControlSoftware, _mainNavigationControl, _notificationManager, _instrumentActionDataProvider);
            }

            return viewModel;
        }

        /// <summary>
        /// Handles the instrument action added event.
        /// </summary>
        /// <param name="instrumentActivityListItem">The instrument action.</param>
        public void HandleInstrumentActionAdded(IInstrumentActivityQueuedRequest instrumentActivityListItem)
        {
            // Null requests are ignored.
            if (instrumentActivityListItem == null)
            {
                return;
            }

            // An entry with the same RequestId already in the list means the request is not added
            // again. The else branch then only logs.
            if (InstrumentActionViewModelOf(instrumentActivityListItem) == null)
            {
                // The running view model is created before runtime and consumption are set on the
                // request.
                var runningViewModel = CreateViewModelForStateRunning(instrumentActivityListItem);

                //Get runtime and consumption data
                instrumentActivityListItem.QueueManager.SetRuntimeAndConsumption(instrumentActivityListItem, ControlSoftware);

                // All three workspace view models are prepared up front. State changes later only
                // switch between them or dispose them.
                var instrumentActionListItemViewModel = new InstrumentActionListItemViewModel(_logHandler, ControlSoftware, instrumentActivityListItem)
                {
                    WorkspaceViewModelRunning = runningViewModel,
                    WorkspaceViewModelPending = CreateViewModelForStatePending(instrumentActivityListItem),
                    WorkspaceViewModelBlocking = CreateViewModelForStateBlocking(instrumentActivityListItem)
                };
                RunList.Add(instrumentActionListItemViewModel);
                // The handler is a closure that carries this item, so OnActionSelectionChanged
                // knows which entry changed without looking at the sender.
                instrumentActionListItemViewModel.IsSelectedChanged += RunItemViewModelIsSelectedChanged(instrumentActionListItemViewModel);

                // Every newly added activity becomes the selection, which also unchecks add
                // activity and shows the item's workspace for its current state.
                HandleSelectionOnInstrumentActionAdded(instrumentActivityListItem);

                // Queued run times are recomputed because the queue has grown.
                ControlSoftware.UpdateAllQueuedRunTimes();
                SetSelectedHelpContent();
            }
            else
            {
                Logger.Error("InstrumentActionViewModel.AddInstrumentActionToList: Received instrument action from instrument layer but failed to find the corresponding item in the the instrument action list.");
            }
        }

        /// <summary>
        /// Returns a lambda bound to the given item. The bound item is what
        /// OnActionSelectionChanged receives.
        /// </summary>
        private EventHandler RunItemViewModelIsSelectedChanged(InstrumentActionListItemViewModel runItemViewModel)
        {
            return (sender, args) => { OnActionSelectionChanged(runItemViewModel); };
        }

        /// <summary>
        /// Handles the instrument action updated event.
        /// </summary>
        /// <param name="listItem">The instrument action.</param>
        public void HandleInstrumentActionUpdated(IInstrumentActivityQueuedRequest listItem)
        {
            if (listItem == null)
            {
                return;
            }
            // The interactive run flag is updated first, so it changes even when the item is about
            // to be removed below.
            if (listItem.ActionType == RunTypeEnumeration.InteractiveRun)
            {
                InteractiveRunChanged(listItem);
            }

            // Finished items are removed from the list here and no further state handling is done
            // for them.
            if (RemoveCompletedListItem(listItem))
            {
                return;
            }

            // Refreshes the item's own controls before the state-specific handling.
            UpdateInstrumentActionInList(listItem);

            switch (listItem.State)
            {
                case InstrumentActivityRequestState.ReadyToBeSent:
                case InstrumentActivityRequestState.UserActionRequired:
                case InstrumentActivityRequestState.QueueStopped:
                    HandleInstrumentActionPending(listItem);
                    break;
                case InstrumentActivityRequestState.Running:
                    HandleInstrumentActionRunning(listItem);
                    break;
                case InstrumentActivityRequestState.QueueBlocked:
                    HandleInstrumentActionBlocking(listItem);
                    break;
                // Reached only for items that RemoveCompletedListItem did not remove. Their
                // blocking and running view models are disposed.
                case InstrumentActivityRequestState.Completed:
                case InstrumentActivityRequestState.Aborted:
                case InstrumentActivityRequestState.Failed:
                    HandleInstrumentActionReady(listItem);
                    break;
            }
        }

        private bool RemoveCompletedListItem(IInstrumentActivityQueuedRequest listItem)
        {
            // Whether the activity counts as finished is decided by IsInstrumentActivityReady on
            // the request, not by the state switch in the caller.
            if (!listItem.IsInstrumentActivityReady())
            {
                return false;
            }

            if (listItem.State == InstrumentActivityRequestState.Failed)
            {
                // A failure notification is raised only while the request still has a list entry,
                // so a request that was already removed does not produce a second notification.
                if (InstrumentActionViewModelOf(listItem) != null)
                {
                    NotificationHandler?.AddNotificationFailedInstrumentAction("Instrument activity failed", listItem.ErrorDescription);
                }
            }

            HandleInstrumentActionRemovedOnRequest(listItem);
            return true;
        }

        /// <summary>
        /// Handles the instrument action removed event.
        /// </summary>
        /// <param name="listItem">The instrument action.</param>
        public void HandleInstrumentActionRemovedOnRequest(IInstrumentActivityQueuedRequest listItem)
        {
            if (listItem == null)
            {
                return;
            }

            // An unknown request ends the method here. Removal events for items not in the list
            // are therefore harmless.
            var instrumentActionViewModel = InstrumentActionViewModelOf(listItem);
            if (instrumentActionViewModel == null)
            {
                return;
            }

            // Selection must move before the item leaves RunList, because
            // HandleSelectionOnInstrumentActionRemoved looks up the item's index to choose a
            // neighbour.
            HandleSelectionOnInstrumentActionRemoved(listItem);
            RunList.Remove(instrumentActionViewModel);
            // Cleared for every removal, not only when the removed item was the running one.
            CurrentlyRunningAction = null;

            instrumentActionViewModel.IsSelectedChanged -= RunItemViewModelIsSelectedChanged(instrumentActionViewModel);
            RaisePropertyChanged(() => RunList);
            // The list item is disposed only after it has left the list, so the view never binds
            // to a disposed item.
            instrumentActionViewModel.Dispose();
            ControlSoftware.UpdateAllQueuedRunTimes();
            // Cached activity data for this request is dropped last.
            _instrumentActionDataProvider?.Remove(listItem.RequestId);
        }

        /// <summary>
        /// Handles the instrument action reordered event.
        /// </summary>
        /// <param name="listItem">The instrument action.</param>
        /// <param name="newIndex">The new index to put the instrument activity at.</param>
        public void HandleInstrumentActionReordered(IInstrumentActivityQueuedRequest listItem, int newIndex)
        {
            var viewModel = InstrumentActionViewModelOf(listItem);

            if (viewModel == null)
            {
                return;
            }

            // IndexOf gives -1 if the entry is no longer in the list. The second range check
            // catches that case.
            var currentIndex = RunList.IndexOf(viewModel);

            //Check if the new index is in a valid range
            if ((newIndex < 0) || (newIndex >= RunList.Count))
            {
                return;
            }

            //Check if the current index is in a valid range, this should never happen
            if ((currentIndex < 0) || (currentIndex >= RunList.Count))
            {
                return;
            }

            // ObservableCollection.Move shifts the entries between the two positions and raises
            // one move notification.
            RunList.Move(currentIndex, newIndex);

            // Run times depend on queue order, so they are recomputed after each move.
            ControlSoftware.UpdateAllQueuedRunTimes();
        }

        /// <summary>
        /// Handles the instrument action pending state.
        /// </summary>
        /// <param name="listItem">The instrument action.</param>
        private void HandleInstrumentActionPending(IInstrumentActivityQueuedRequest listItem)
        {
            // The pending view model may already have been disposed and cleared, and the cast and
            // null-conditional calls then make this a no-op.
            var viewModel = InstrumentActionViewModelOf(listItem)?.WorkspaceViewModelPending as InstrumentActionPendingViewModel;
            viewModel?.UpdateUserControls();
        }

        /// <summary>
        /// Handles the instrument action running state.
        /// </summary>
        /// <param name="listItem">The instrument action.</param>
        private void HandleInstrumentActionRunning(IInstrumentActivityQueuedRequest listItem)
        {
            // Entering running disposes the pending view model and clears its reference on the
            // list item.
            this.DisposeViewModelStatePending(listItem);

            // From here on, the remaining-time handler writes progress values to this item.
            CurrentlyRunningAction = InstrumentActionViewModelOf(listItem);
            // Pushes the rack tray positions of the method run parameters into the run view.
            UpdateMethodRunViewWithTrayPositioning(CurrentlyRunningAction, listItem);

            // Refreshes the workspace only if this item is the one currently selected.
            HandleSelectionOnInstrumentActionRunningOrBlocking(listItem);
        }

        /// <summary>
        /// Applies only to Mdl, Immobilization, MethodBuilder and Griffin runs. The RunViewModel is
        /// taken directly from the running workspace or, failing that, from a
        /// RunWithCurvesViewModel shown as the current step of a ToolDriverMethodViewModel. Any
        /// missing link in that chain ends the method silently.
        /// </summary>
        private static void UpdateMethodRunViewWithTrayPositioning(InstrumentActionListItemViewModel listItemViewModel, IInstrumentActivityQueuedRequest listItem)
        {
            if (listItem.ActionType == RunTypeEnumeration.Mdl ||
                listItem.ActionType == RunTypeEnumeration.Immobilization ||
                listItem.ActionType == RunTypeEnumeration.MethodBuilder ||
                listItem.ActionType == RunTypeEnumeration.Griffin)
            {

                if (listItemViewModel == null)
                {
                    return;
                }

                var runViewModel = listItemViewModel.WorkspaceViewModelRunning as RunViewModel;

                if (runViewModel == null)
                {
                    var toolDriverMethodViewModel = listItemViewModel.WorkspaceViewModelRunning as ToolDriverMethodViewModel;

                    if (toolDriverMethodViewModel == null)
                    {
                        return;
                    }

                    if (toolDriverMethodViewModel.CurrentStep == null)
                    {
                        return;
                    }

                    if (toolDriverMethodViewModel.CurrentStep.Content == null)
                    {
                        return;
                    }

                    var runWithCurvesViewModel = toolDriverMethodViewModel.CurrentStep.Content as RunWithCurvesViewModel;

                    if (runWithCurvesViewModel == null)
                    {
                        return;
                    }

                    runViewModel = runWithCurvesViewModel.RunViewModel;
                }

                if (runViewModel == null)
                {
                    return;
                }

                List<Control.Interfaces.IRackTray> rackTrays = null;
                // The rack tray update runs only when method run parameters exist. The trays
                // passed may still be null if the parameters carry none.
                if (listItem.QueueManager.GetInstrumentActivityParametersMethodRun() != null)
                {
                    var instrumentActivityParametersRun = listItem.QueueManager.GetInstrumentActivityParametersMethodRun();
                    if (instrumentActivityParametersRun != null)
                        rackTrays = instrumentActivityParametersRun.RackTrays;
                    runViewModel.UpdateRunInformationWithRackTrayPositioning(rackTrays);
                }
            }
        }

        /// <summary>
        /// Handles the instrument action ready state.
        /// </summary>
        /// <param name="listItem">The instrument action.</param>
        private void HandleInstrumentActionReady(IInstrumentActivityQueuedRequest listItem)
        {
            // Null requests are ignored.
            if (listItem == null)
            {
                return;
            }

            // Only the blocking and running view models are disposed for a finished request. The
            // pending one is not touched here.
            this.DisposeViewModelStateBlocking(listItem);

            this.DisposeViewModelStateRunning(listItem);

            // Cached activity data for the request is dropped.
            _instrumentActionDataProvider.Remove(listItem.RequestId);
        }

        /// <summary>
        /// Handles the instrument action blocking state.
        /// </summary>
        /// <param name="listItem">The instrument action.</param>
        private void HandleInstrumentActionBlocking(IInstrumentActivityQueuedRequest listItem)
        {
            // A request that becomes blocked has its running view model disposed.
            this.DisposeViewModelStateRunning(listItem);

            // The blocked item becomes CurrentlyRunningAction, so remaining-time updates keep
            // targeting it.
            CurrentlyRunningAction = InstrumentActionViewModelOf(listItem);
            var viewModel = CurrentlyRunningAction?.WorkspaceViewModelBlocking as InstrumentActionBlockingViewModel;
            // Asks the blocking view model to raise its user-input-required notification.
            viewModel?.AddNotificationUserInputRequired();

            HandleSelectionOnInstrumentActionRunningOrBlocking(listItem);
        }

        /// <summary>
        /// Raised from an item's IsSelectedChanged. Deselecting an item only refreshes help and
        /// leaves SelectedInstrumentAction as it is. Selecting an item first clears the flag on
        /// every other entry, then makes it the selection.
        /// </summary>
        private void OnActionSelectionChanged(InstrumentActionListItemViewModel runItemViewModel)
        {
            if (!runItemViewModel.IsSelected)
            {
                SetSelectedHelpContent();
            }
            else
            {
                DeselectAllOtherInstrumentActionViewModels(runItemViewModel);
                SelectedInstrumentAction = runItemViewModel;
                SetSelectedHelpContent();
            }
        }

        /// <summary>
        /// Trigger deselection of all other instrument action has been selected.
        /// </summary>
        /// <param name="selectedInstrumentAction">selected instrument action.</param>
        private void DeselectAllOtherInstrumentActionViewModels(InstrumentActionListItemViewModel selectedInstrumentAction)
        {
            // Compares by reference, so only the given entry keeps its flag.
            foreach (var instrumentActionViewModel in RunList)
            {
                if (instrumentActionViewModel != selectedInstrumentAction)
                {
                    instrumentActionViewModel.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Trigger deselection of all instrument actions
        /// </summary>
        private void DeselectAllInstrumentActionViewModels()
        {
            // Null entries are skipped.
            foreach (var instrumentActionViewModel in RunList)
            {
                if (instrumentActionViewModel != null)
                {
                    instrumentActionViewModel.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Remove the instrument action view model for state pending.
        /// </summary>
        /// <param name="instrumentActivity">The instrument activity.</param>
        private void DisposeViewModelStatePending(IInstrumentActivityQueuedRequest instrumentActivity)
        {
            // Looks up the list entry for the request and disposes its pending view model. A
            // missing entry is logged as an error.
            if (instrumentActivity == null)
            {
                return;
            }

            var listItem = InstrumentActionViewModelOf(instrumentActivity);

            if (listItem == null)
            {
                Logger.Error("InstrumentActionViewModel.DisposeViewModelStatePending: Received instrument action from instrument action manager but failed to find the corresponding item in the instrument action view model list.");
                return;
            }

            DisposeViewModelStatePending(listItem);
        }

        /// <summary>
        /// Remove the instrument action view model for state running.
        /// </summary>
        /// <param name="instrumentActivity">The instrument activity.</param>
        private void DisposeViewModelStateRunning(IInstrumentActivityQueuedRequest instrumentActivity)
        {
            // Same lookup and logging as the pending variant, for the running view model.
            if (instrumentActivity == null)
            {
                return;
            }

            var listItem = InstrumentActionViewModelOf(instrumentActivity);

            if (listItem == null)
            {
                Logger.Error("InstrumentActionViewModel.DisposeViewModelStateRunning: Received instrument action from instrument action manager but failed to find the corresponding item in the instrument action view model list.");
                return;
            }

            DisposeViewModelStateRunning(listItem);
        }

        /// <summary>
        /// Remove the instrument action view model for state blocking.
        /// </summary>
        /// <param name="instrumentActivity">The instrument activity.</param>
        private void DisposeViewModelStateBlocking(IInstrumentActivityQueuedRequest instrumentActivity)
        {
            // Same lookup and logging as the pending variant, for the blocking view model.
            if (instrumentActivity == null)
            {
                return;
            }

            var listItem = InstrumentActionViewModelOf(instrumentActivity);

            if (listItem == null)
            {
                Logger.Error("InstrumentActionViewModel.DisposeViewModelStateBlocking: Received instrument action from instrument action manager but failed to find the corresponding item in the instrument action view model list.");
                return;
            }

            DisposeViewModelStateBlocking(listItem);
        }

        /// <summary>
        /// Remove the instrument action view model for state pending.
        /// </summary>
        /// <param name="listItem">The instrument action list item.</param>
        private static void DisposeViewModelStatePending(InstrumentActionListItemViewModel listItem)
        {
            // Only a disposable pending view model is disposed. The reference is then cleared, so
            // DisplayWorkspaceViewForSelectedItemPending no longer finds it.
            var viewModel = listItem?.WorkspaceViewModelPending as IDisposable;
            if (viewModel == null)
            {
                return;
            }

            viewModel.Dispose();
            listItem.WorkspaceViewModelPending = null;
        }

        /// <summary>
        /// Remove the instrument action view model for state running.
        /// </summary>
        /// <param name="listItem">The instrument action list item.</param>
        private static void DisposeViewModelStateRunning(InstrumentActionListItemViewModel listItem)
        {
            // Multi-step items are left alone here. For other items the running view model is
            // disposed, but the reference on the list item is kept.
            if (listItem == null || 
                listItem.InstrumentActivityListItem is InstrumentActivityQueuedRequestMultiStep ||
                listItem.WorkspaceViewModelRunning == null)
            {
                return;
            }

            (listItem.WorkspaceViewModelRunning as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Remove the instrument action view model for state blocking.
        /// </summary>
        /// <param name="listItem">The instrument action list item.</param>
        private static void DisposeViewModelStateBlocking(InstrumentActionListItemViewModel listItem)
        {
            (listItem.WorkspaceViewModelBlocking as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Updates the instrument action in the list.
        /// </summary>
        /// <param name="instrumentActivity">The instrument action.</param>
        private void UpdateInstrumentActionInList(IInstrumentActivityQueuedRequest instrumentActivity)
        {
            // Null requests and requests without a list entry are ignored.
            if (instrumentActivity == null)
            {
                return;
            }

            var listItem = InstrumentActionViewModelOf(instrumentActivity);

            listItem?.UpdateControls();
        }

        /// <summary>
        /// Determines what view has to be shown for the selected item in the call canvas if the item is running
        /// </summary>
        private void DisplayWorkspaceViewForSelectedItemRunning()
        {
            // With no running workspace the current workspace stays as the caller left it, which
            // is null when called from the selection setter.
            if (SelectedInstrumentAction?.WorkspaceViewModelRunning == null)
            {
                return;
            }

            var multistepListItem =
                SelectedInstrumentAction.InstrumentActivityListItem as InstrumentActivityQueuedRequestMultiStep;
            if (multistepListItem != null)
            {
                // For each multi-step type the stored running view model is cast to its expected
                // type. A mismatch yields null and leaves the workspace empty.
                switch (multistepListItem.MultiStepType)
                {
                    case MultiStepActivityType.ToolDriver:
                        {
                            var alternativeMultiStepViewModel =
                                SelectedInstrumentAction.WorkspaceViewModelRunning as
                                ToolDriverMethodViewModel;

                            CurrentWorkspaceViewModel = alternativeMultiStepViewModel;
                            break;
                        }
                    case MultiStepActivityType.ChangeChip:
                        {
                            var unloadLoadChipViewModel = SelectedInstrumentAction.WorkspaceViewModelRunning as ChangeChipToolMainViewModel;

                            CurrentWorkspaceViewModel = unloadLoadChipViewModel;
                            break;
                        }
                }
            }
            else
            {
                switch (SelectedInstrumentAction.InstrumentActivityListItem.ActionType)
                {
                    case RunTypeEnumeration.Mdl:
                    case RunTypeEnumeration.MethodBuilder:
                    case RunTypeEnumeration.Immobilization:
                    case RunTypeEnumeration.Griffin:
                        var methodRunViewModel = SelectedInstrumentAction.WorkspaceViewModelRunning as RunViewModel;

                        CurrentWorkspaceViewModel = methodRunViewModel;
                        break;
                    case RunTypeEnumeration.InteractiveRun:
                        // Interactive runs show the stored object without a cast.
                        CurrentWorkspaceViewModel = SelectedInstrumentAction.WorkspaceViewModelRunning;
                        break;
                    case RunTypeEnumeration.ToolDriver:
                    case RunTypeEnumeration.Prime:
                    case RunTypeEnumeration.SetCurrentRackTray:
                    case RunTypeEnumeration.ChangeBufferPosition:
                        var toolDriverMethodViewModel =
                            SelectedInstrumentAction.WorkspaceViewModelRunning as InstrumentActionRunningViewModel;

                        CurrentWorkspaceViewModel = toolDriverMethodViewModel;
                        break;
                }
            }
        }

        /// <summary>
        /// Determines what view has to be shown for the selected item in the call canvas if the item is planned
        /// </summary>
        private void DisplayWorkspaceViewForSelectedItemPending()
        {
            // The workspace is assigned only when a pending view model exists. After the running
            // transition disposes it, nothing is shown.
            var methodRunViewModel = SelectedInstrumentAction?.WorkspaceViewModelPending as InstrumentActionPendingViewModel;
            if (methodRunViewModel != null)
                CurrentWorkspaceViewModel = methodRunViewModel;
        }

        /// <summary>
        /// Determines what view has to be shown for the selected item in the cell canvas if the item is blocking
        /// </summary>
        private void DisplayWorkspaceViewForSelectedItemBlocking()
        {
            var methodRunViewModel = SelectedInstrumentAction?.WorkspaceViewModelBlocking as InstrumentActionBlockingViewModel;
            if (methodRunViewModel != null)
            {
                // Controls are refreshed before the blocking view is shown, so it reflects the
                // current request.
                methodRunViewModel.UpdateUserControls();
                CurrentWorkspaceViewModel = methodRunViewModel;
            }
        }

        /// <summary>
        /// Used to properly select the item and gets the right workspace view model
        /// </summary>
        /// <param name="listItem">The activity.</param>
        private void HandleSelectionOnInstrumentActionAdded(IInstrumentActivityQueuedRequest listItem)
        {
            var instrumentActionViewModel = InstrumentActionViewModelOf(listItem);
            if (instrumentActionViewModel == null)
            {
                return;
            }

            // Selection goes through the setter, which also unchecks add activity and picks the
            // workspace by state.
            SelectedInstrumentAction = instrumentActionViewModel;
        }

        /// <summary>
        /// Used to properly select the item and gets the right workspace view model
        /// </summary>
        /// <param name="listItem">The activity.</param>
        private void HandleSelectionOnInstrumentActionRunningOrBlocking(IInstrumentActivityQueuedRequest listItem)
        {
            var instrumentActionViewModel = InstrumentActionViewModelOf(listItem);
            if (instrumentActionViewModel != null)
            {
                // Assigning the same item again re-runs the SelectedInstrumentAction setter. That
                // rebuilds the workspace for the new state, for example switching from the pending
                // view to the running view. An item that is not selected never steals the
                // selection.
                if (SelectedInstrumentAction == instrumentActionViewModel)
                {
                    SelectedInstrumentAction = instrumentActionViewModel;
                }
            }
        }

        /// <summary>
        /// Gets the selected item from the map
        /// Called when removing an item
        /// </summary>
        /// <param name="listItem">The activity.</param>
        private void HandleSelectionOnInstrumentActionRemoved(IInstrumentActivityQueuedRequest listItem)
        {
            var instrumentActionViewModel = InstrumentActionViewModelOf(listItem);

            // Removing an item that is not selected leaves the selection unchanged.
            if (SelectedInstrumentAction != instrumentActionViewModel)
            {
                return;
            }

            // The item is still in RunList at this point, so a count of 1 means the list is about
            // to become empty. The screen then falls back to the add view.
            if (RunList.Count == 1)
            {
                SelectedInstrumentAction = null;
                AddActivityIsChecked = true;
                return;
            }

            var currentIndex = RunList.IndexOf(instrumentActionViewModel);

            // The next entry is chosen, or the previous one if the removed item is last. With
            // three entries, removing index 0 or 1 selects the entry after it, and removing index
            // 2 selects index 1.
            SelectedInstrumentAction = currentIndex < RunList.Count - 1 ? RunList[currentIndex + 1] : RunList[currentIndex - 1];
        }

        /// <summary>
        /// Running sets the interactive run flag, and Completed, Failed or Aborted clear it. Other
        /// states leave it unchanged.
        /// </summary>
        private void InteractiveRunChanged(IInstrumentActivityQueuedRequest listItem)
        {
            switch (listItem.State)
            {
                default:
                    return;
                case InstrumentActivityRequestState.Completed:
                case InstrumentActivityRequestState.Failed:
                case InstrumentActivityRequestState.Aborted:
                    InteractiveRunActive = false;
                    RaisePropertyChanged(() => InteractiveRunActive);
                    return;
                case InstrumentActivityRequestState.Running:
                    InteractiveRunActive = true;
                    RaisePropertyChanged(() => InteractiveRunActive);
                    return;
            }
        }

        private void HandleInstrumentActionRemainingTimeChanged()
        {
            // Progress values are written only to CurrentlyRunningAction, so nothing happens while
            // it is null.
            if (CurrentlyRunningAction == null)
            {
                return;
            }

            // A zero or negative estimate is treated as finished: full progress bar, 0 minutes
            // remaining.
            if (ControlSoftware.ActivityEstimatedTime <= TimeSpan.Zero)
            {
                CurrentlyRunningAction.ProgressBarValue = 100;
                CurrentlyRunningAction.RemainingRuntimeMinutesPart = 0.ToString(CultureInfo.CurrentCulture);
                return;
            }

            var remainingRuntime = ControlSoftware.ActivityRemainingTime;
            // Negative remaining time is clamped to zero for the ready-time text only, so the
            // estimated ready time is never in the past.
            if (remainingRuntime.CompareTo(TimeSpan.Zero) < 0)
            {
                remainingRuntime = TimeSpan.Zero;
            }

            CurrentlyRunningAction.EstimatedReadyTime = "Estimated ready time " + DateTime.Now.Add(remainingRuntime).ToString("g", CultureInfo.CurrentCulture);

            // Update the cycle progress bar.
            const double max = 100;
            // Progress is elapsed over estimated, in percent, rounded by Convert.ToInt32. For
            // example, 30 minutes elapsed of a 120 minute estimate gives 25.
            var progressValue = Convert.ToInt32(max * (ControlSoftware.ActivityTotalTime.TotalSeconds / ControlSoftware.ActivityEstimatedTime.TotalSeconds));

            // Update the remaining time.
            var remainingRunTime = ControlSoftware.ActivityEstimatedTime.TotalSeconds - ControlSoftware.ActivityTotalTime.TotalSeconds;

            if (remainingRunTime < 0)
            {
                CurrentlyRunningAction.RemainingRuntimeMinutesPart = 0.ToString(CultureInfo.CurrentCulture);
            }

            // Remaining seconds are truncated to whole seconds. For example, 5400 s becomes
            // 1:30:00.
            var remainingTime = new TimeSpan(0, 0, (int)remainingRunTime);

            CurrentlyRunningAction.ProgressBarValue = progressValue;

            // Whole hours are shown separately; below, only the minutes component (0 to 59) is
            // shown next to them.
            CurrentlyRunningAction.RemainingRuntimeHoursTotal = ((int)remainingTime.TotalHours).ToString(CultureInfo.CurrentCulture);
            
            // Under one minute in total shows "< 1". For example, 50 s is 0:00:50 and displays "<
            // 1".
            if ((int)remainingTime.TotalHours == 0 && remainingTime.Minutes < 1)
            {
                CurrentlyRunningAction.RemainingRuntimeMinutesPart = "< 1";
                return;
            }

            var secondsExist = 0;
            // Leftover seconds round the minutes up. For example, 125 s is 0:02:05 and displays 3,
            // while 5400 s displays hours 1 and minutes 30.
            if (remainingTime.Seconds > 0)
            {
                secondsExist = 1;
            }

            CurrentlyRunningAction.RemainingRuntimeMinutesPart = (remainingTime.Minutes + secondsExist).ToString(CultureInfo.CurrentCulture);

        }

        /// <summary>
        /// Event handler callback for an InstrumentActivityAdded event.
        /// Handles the instrument activity list item added.
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="args">the event argument containing the list item</param>
        public void InstrumentActivityListItemAdded(object sender, Interfaces.EventArgsInstrumentActivity.InstrumentActivityListItemEventArgs args)
        {

            // Events without arguments or without a list item are ignored.
            if (args?.InstrumentActivityListItem != null)
            {
                HandleInstrumentActionAdded(args.InstrumentActivityListItem);
            }
        }

        /// <summary>
        /// Event handler callback for an InstrumentActivityUpdated event.
        /// Handles the instrument activity list item updated.
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="args">the event argument containing the list item</param>
        public void InstrumentActivityListItemUpdated(object sender, Interfaces.EventArgsInstrumentActivity.InstrumentActivityListItemEventArgs args)
        {
            // Events without arguments or without a list item are ignored.
            if (args?.InstrumentActivityListItem != null)
            {
                HandleInstrumentActionUpdated(args.InstrumentActivityListItem);
            }
        }

        /// <summary>
        /// Event handler callback for an InstrumentActivityRemovedOnRequest event.
        /// Handles the instrument activity list item removed on request.
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="args">the event argument containing the list item</param>
        public void InstrumentActivityListItemRemovedOnRequest(object sender, Interfaces.EventArgsInstrumentActivity.InstrumentActivityListItemEventArgs args)
        {
            // Events without arguments or without a list item are ignored.
            if (args?.InstrumentActivityListItem != null)
            {
                HandleInstrumentActionRemovedOnRequest(args.InstrumentActivityListItem);
            }
        }

        /// <summary>
        /// Event handler callback for an InstrumentActivityReordered event.
        /// Handles the instrument activity list item reordered.
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="args">list of activities</param>
        public void InstrumentActivityListItemReordered(object sender, Interfaces.EventArgsInstrumentActivity.InstrumentActivityReorderedEventArgs args)
        {
            // Null arguments are ignored; the request and index are checked again in
            // HandleInstrumentActionReordered.
            if (args != null)
            {
                HandleInstrumentActionReordered(args.InstrumentActivity, args.NewIndex);
            }
        }

        private void InstrumentActivityRemainingTimeChanged(object sender, EventArgs args)
        {
            HandleInstrumentActionRemainingTimeChanged();
        }

        private void InstrumentOnIsOnlineChanged(object sender, EventArgs eventArgs)
        {
            // Only signals the change; the value is read from the control software when
            // IsInstrumentOnline is queried.
            RaisePropertyChanged(() => IsInstrumentOnline);
        }

        /// <summary>
        /// Moves the dragged instrument action to the new index in the queue.
        /// </summary>
        /// <param name="fromIndex">The from index.</param>
        /// <param name="toIndex">The to index.</param>
        /// <param name="draggedValue">The dragged value.</param>
        public void Move(int fromIndex, int toIndex, Object draggedValue)
        {
            // A drag only asks the control software to reorder the queue. RunList itself changes
            // when the resulting reorder event reaches HandleInstrumentActionReordered.
            var draggedItem = (InstrumentActionListItemViewModel)draggedValue;
            if (draggedItem == null)
            {
                return;
            }

            ControlSoftware.ReorderInstrumentActivity(draggedItem.InstrumentActivityListItem, toIndex);
        }

        /// <summary>
        /// Gets a value indicating whether [is instrument online].The Ioc control software IsOnline value.
        /// </summary>
        /// <value>
        /// <c>true</c> if [is instrument online]; otherwise, <c>false</c>.
        /// </value>
        public bool IsInstrumentOnline => ControlSoftware.IsOnline;

        private bool _disposed;

        /// <summary>
        /// Dispose method of InstrumentActionViewModel
        /// </summary>
        /// <param name="disposing">if disposing</param>
        protected override void Dispose(bool disposing)
        {
            // Makes a repeated Dispose a no-op.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                CurrentlyRunningAction = null;
                // Events are unhooked before the items are disposed, so no queue event can touch
                // the list during teardown.
                RemoveControlSoftwareEventListeners();

                foreach (var runItem in RunList)
                {
                    runItem.Dispose();
                }

                // The add-activity handler, the add view model and the list notification handler
                // are disposed and their references cleared.
                _actionAddNotificationHandler?.Dispose();
                _actionAddNotificationHandler = null;

                if (_instrumentActionAddViewModel != null)
                {
                    _instrumentActionAddViewModel.Dispose();
                    _instrumentActionAddViewModel = null;
                }

                if (NotificationHandler != null)
                {
                    NotificationHandler.Dispose();
                    NotificationHandler = null;
                }

                // Going through the setter only assigns null; the backing field was already
                // cleared above.
                InstrumentActionAddViewModel = null;
                CurrentWorkspaceViewModel = null;

                // After disposal RunList is null, so members that use it can no longer be used.
                RunList.Clear();
                RunList = null;

                // The tool driver manager is disposed after the add view model that used it.
                _toolDriverManager?.Dispose();

            }
            _disposed = true;
            // Base cleanup runs for both disposing and finalizer paths, after the flag is set.
            base.Dispose(disposing);

        }

        /// <summary>
        /// Refresh the data.
        /// </summary>
        public void RefreshData()
        {
            // Goes through the property getter, so the add view model is built here if it does not
            // exist yet.
            InstrumentActionAddViewModel.RefreshToolTip();
        }

        /// <summary>
        /// Set the HelpContent for the selected item.
        /// </summary>
        public void SetSelectedHelpContent()
        {
            // Without a help manager there is no help context to update.
            if (_help == null)
                return;

            var helpPageType = HelpPages.None;

            // A selected MethodBuilderRun or Immobilization item picks the interactive running
            // page while its request is Running, and the overview page otherwise.
            if (SelectedInstrumentAction is { IsSelected: true } &&
                (SelectedInstrumentAction.ActionListItemType == ActionListItemType.MethodBuilderRun ||
                 SelectedInstrumentAction.ActionListItemType == ActionListItemType.Immobilization))
            {
                if (SelectedInstrumentAction.InstrumentActivityListItem is
                    { State: InstrumentActivityRequestState.Running })
                {
                    helpPageType = HelpPages.InteractiveRunningRun;
                }
                else
                {
                    helpPageType = HelpPages.OverviewOfInteractiveRun;
                }
            }
            //If it is the submit method interactive run screen we will show another help page
            else if (SelectedInstrumentAction?.WorkspaceViewModelRunning is RunViewModel { InteractiveRunContent: { } })
            {
                helpPageType = HelpPages.OverviewOfSubmitMethodInteractiveRun;
            }

            // A new context is assigned on every call, even when the page type is unchanged.
            _help.CurrentContext = new ControlHelpInstrumentBasedContext(helpPageType);
        }
    }
}
