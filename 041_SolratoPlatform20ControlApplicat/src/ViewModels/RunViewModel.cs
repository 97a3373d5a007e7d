/*
 * Hosts the workspace for a single run. It builds the child view models (sensorgram overlay, run
 * properties, instrument configuration, status snapshot, used method and results) and switches the
 * visible one through SelectedViewModel and RunNavigationItemSelection, which the Show methods
 * keep in step. It also serves as the method-run callback: instrument events are logged and mostly
 * forwarded to RunOverlay, and a run start binds the run to the children when the view model was
 * created without one. Changes to ControlSoftware's service mode are pushed to RunInformation and
 * can move the user off service-only views. Dispose detaches the event handlers and disposes and
 * clears the children.
 */
namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
    using Solrato.Platform20.Common.Collections;
    using Solrato.Platform20.Common.Commands;
    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.GxP.ViewModels;
    using Solrato.Platform20.Common.Help;
    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Common.MethodBuilderModel.Models;
    using Solrato.Platform20.Common.Resources.Components.Masthead;
    using Solrato.Platform20.Common.Services;
    using Solrato.Platform20.Common.SecurityManagement;
    using Solrato.Platform20.Common.SecurityManagement.Navigation;
    using Solrato.Platform20.Control.ApplicationManagement.ViewModels.Sensorgram;
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.Control.Interfaces.CycleSelector;
    using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
    using Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;
    using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
    using Solrato.Platform20.Control.Interfaces.InteractiveRun;
    using Solrato.Platform20.Control.Interfaces.Navigation;
    using Solrato.Platform20.DAL.Entity.Models;
    using Solrato.Platform20.Control.MethodBuilderModel.Factories;
    using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;

    using ServiceModeLevel = Solrato.Platform20.Control.Interfaces.ServiceModeLevel;

    /// <summary>
    /// Run view model
    /// </summary>
    public class RunViewModel : FolderItemNavigationFlowViewModelBase<Run>, IMethodRunCallback, IRunOverlayViewModelCallback
    {
        /// <summary>
        /// Holds whichever child view model is shown. It is compared by reference in its setter, in
        /// ControlSoftwareOnServiceModeChanged and by type in FindHelpTopic.
        /// </summary>
        private object _selectedViewModel;
        /// <summary>
        /// Kept apart from _selectedViewModel, so anything that changes one must also change the
        /// other, as each Show method does, or the navigation highlight and the shown view
        /// disagree.
        /// </summary>
        private RunViewNavigationItemSelection _runNavigationItemSelection;
        /// <summary>
        /// Holds "Run " when there is no model, otherwise "Run (" plus the model's State plus ")".
        /// </summary>
        private string _stepName;
        private RunOverlayViewModel _runOverlayViewModel;
        private RunInformationViewModel _runInformationViewModel;
        private RunConfigurationViewModel _runConfigurationViewModel;
        private RunStatusSnapshotViewModel _runStatusSnapshotViewModel;
        private RunUsedMdlMethodViewModel _runUsedMdlMethodViewModel;
        private RunResultViewModel _runResult;
        /// <summary>
        /// Stops a second Dispose call from disposing and clearing the children again. The base
        /// Dispose still runs on every call.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// May be null. UpdateHelpContext checks it before setting the help context.
        /// </summary>
        private readonly IHelpManager _help;

        /// <summary>
        /// Order matters here. ControlSoftware is assigned before RunInformation is built because
        /// IsServiceMode reads it. CycleNavigationViewModel is built before RunOverlay, which takes
        /// it. RunInformation is built before RunResult, which takes it. RunOverlay exists before
        /// the first selection because the SelectedViewModel setter compares against it.
        /// </summary>
        public RunViewModel(
            IMainNavigationControl mainNavigationControl, 
            Run model, 
            Method method, 
            AssayManager assayManager,
            IHelpManager help,
            IShowMethodCallback showMethodCallback,
            IZoomControl zoom, 
            IControlSoftware controlSoftware, 
            SolratoSessionInfo session, 
            INavigator navigator, 
            IDialogService dialogService,
            ILogHandler logHandler, 
            ICycleSelector cycleSelector,
            IInteractiveRunContent interactiveRunContent,
            bool isInjectionControlSupported,
            bool isShowCommandSequenceSupported,
            IRunMethodTemplateProvider runMethodTemplateProvider,
            ISaveService saveService)
            : base(model, mainNavigationControl)
        {
            _help = help;
            Model = model;
            InteractiveRunContent = interactiveRunContent;

            // The logger is fetched before the first debug check, which uses it.
            this.Logger = logHandler.GetLogger(this.GetType());
            this.DialogService = dialogService;

            if (this.Logger.IsDebugEnabled)
            {
                this.Logger.Debug("Creating RunWorkspaceViewModel");
            }

            // Must be set before IsServiceMode is evaluated in the RunInformation constructor
            // call, or that property would dereference null.
            this.ControlSoftware = controlSoftware;
            this.CycleNavigationViewModel = new CycleNavigationViewModel(cycleSelector, logHandler);
            
            // With no method, or with interactive run content, the shared injection-type color
            // provider is used. Only a method-based run with no interactive content gets
            // MethodSegmentColorProvider. For example, a non-null method with a null
            // interactiveRunContent takes the second branch.
            var segmentColorProvider = method == null || interactiveRunContent != null
                ? (ISegmentColorProvider)InjectionTypeSegmentColorProvider.Instance
                : new MethodSegmentColorProvider(method, new GroupColorProviderAdapter(new MethodBuilderWellColorProvider()));

            // Warnings are refreshed on cycle changes only when there is no interactive run
            // content.
            var updateWarningsOnCycleChange = interactiveRunContent == null;
            // This instance is passed as the overlay's callback, so the overlay can call
            // IsCommandSequenceVisibleChanged.
            this.RunOverlay = new RunOverlayViewModel(
                model,
                segmentColorProvider,
                controlSoftware,
                logHandler, 
                session, 
                dialogService, 
                cycleSelector,
                this.CycleNavigationViewModel,
                updateWarningsOnCycleChange,
                isInjectionControlSupported,
                isShowCommandSequenceSupported,
                this,
                saveService);

            // IsServiceMode is read once here. Later changes reach RunInformation only through
            // ControlSoftwareOnServiceModeChanged.
            this.RunInformation = new RunInformationViewModel(
                dialogService, 
                controlSoftware,
                session, 
                navigator, 
                showMethodCallback, 
                assayManager, 
                model, 
                IsServiceMode, 
                method,
                isShowCommandSequenceSupported,
                runMethodTemplateProvider);
            
            this.RunConfiguration = new RunConfigurationViewModel();
            this.RunStatusSnapshot = new RunStatusSnapshotViewModel();
            this.RunUsedMdlMethod = new RunUsedMdlMethodViewModel(model);
            // RunResult receives the already-built RunInformation instance.
            this.RunResult = new RunResultViewModel(model, zoom, RunInformation, dialogService, logHandler);
            this.ShowRunPropertiesViewCommand = new DelegateCommand(this.ShowRunPropertiesView);
            this.ShowRunSensorgramsViewCommand = new DelegateCommand(this.ShowRunSensorgramsView);
            this.ShowRunResultsViewCommand = new DelegateCommand(this.ShowRunResultsView);
            this.ShowRunConfigurationViewCommand = new DelegateCommand(this.ShowRunConfigurationView);
            this.ShowRunStatusSnapshotViewCommand = new DelegateCommand(this.ShowRunStatusSnapshotView);
            this.ShowRunUsedMdlMethodViewCommand = new DelegateCommand(this.ShowRunUsedMdlMethodView);

            // This fills the configuration and status snapshot and attaches Run_StateChanged. When
            // there is no model, or no environment keyword, none of that happens here. For a null
            // model, OnRunStarted does it later.
            if (this.Model != null && model.EnvironmentKeyWord != null)
            {
                SetRunConfigurationAndStatusSnapshot(model.EnvironmentKeyWord);
            }

            // Gives "Run " when the model is null.
            this.SetStepName();

            // Notifies bindings of the initial value before it decides which view opens first.
            RaisePropertyChanged(() => this.ResultExists);
            // For example, an Immobilization run with non-empty RunData opens on Results. A run
            // that has just been created with no RunData opens on the sensorgram overlay.
            if (this.ResultExists)
            {
                this.SelectedViewModel = this.RunResult;
                this.RunNavigationItemSelection = RunViewNavigationItemSelection.Results;
            }
            else
            {
                this.SelectedViewModel = this.RunOverlay;
                this.RunNavigationItemSelection = RunViewNavigationItemSelection.Sensorgram;
            }

            // Detached again in Dispose.
            this.ControlSoftware.ServiceModeChanged += this.ControlSoftwareOnServiceModeChanged;
            // Stays null when the view model is created without a run, and is not updated when
            // OnRunStarted later binds one.
            this.DisplayName = model?.Name;
        }

        #region Properties

        private IDialogService DialogService { get; }

        /// <summary>
        /// Gets or sets the instance of IControlSoftware interface.
        /// </summary>
        public IControlSoftware ControlSoftware { get; set; }

        /// <summary>
        /// Gets the logger for this class.
        /// </summary>
        private ILogger Logger { get;  }

        private CycleNavigationViewModel CycleNavigationViewModel { get; }

        /// <summary>
        /// Gets a value indicating whether the cycle navigation part should be visible.
        /// </summary>
        public bool IsCycleNavigationVisible => (this.InteractiveRunContent?.IsCommandSequenceVisible ?? false) && this.CycleNavigationViewModel.Cycles.Count > 1;

        /// <summary>
        /// InteractiveRun content (Interactive run or IntegratedMethodRunWorkspaceView).
        /// </summary>
        public IInteractiveRunContent InteractiveRunContent { get; }

        /// <summary>
        /// This is called by our InteractiveRunContent when its IsCommandSequenceVisible is changed.
        /// </summary>
        /// <param name="isVisible"></param>
        public void IsCommandSequenceVisibleChanged(bool isVisible)
        {
            // Without interactive content only the property notification is raised, and
            // IsCycleNavigationVisible then evaluates to false.
            if (this.InteractiveRunContent != null)
            {
                this.InteractiveRunContent.IsCommandSequenceVisible = isVisible;
            }

            // Raised unconditionally because IsCycleNavigationVisible depends on this flag as well
            // as on the cycle count.
            this.RaisePropertyChanged(nameof(IsCycleNavigationVisible));
        }

        /// <summary>
        /// Passes the rack and tray list straight to RunInformation. It relies on RunInformation
        /// not having been cleared by Dispose.
        /// </summary>
        public void UpdateRunInformationWithRackTrayPositioning(List<IRackTray> rackTrays)
        {
            this.RunInformation.UpdateRunInformationWithRackTrayPositioning(rackTrays);
        }

        /// <summary>
        /// Gets the name of the run.
        /// </summary>
        public string RunName => this.Model != null ? this.Model.Name : string.Empty;

        /// <summary>
        /// Gets the view model for the currently selected item, for example either RunOverlayViewModel or RunInformationViewModel.
        /// </summary>
        public object SelectedViewModel
        {
            get => this._selectedViewModel;

            // Private, so the shown view changes only through the constructor and the Show
            // methods.
            private set
            {
                // Reference equality. Reselecting the view already shown skips both the
                // command-sequence update and the help update.
                if (this._selectedViewModel == value)
                {
                    return;
                }

                this._selectedViewModel = value;
                this.RaisePropertyChanged(() => this.SelectedViewModel);

                // The command sequence is visible only while the overlay is shown and interactive
                // content exists. For example, switching to Results passes false, which hides it
                // and in turn hides cycle navigation.
                this.IsCommandSequenceVisibleChanged(this.SelectedViewModel == this.RunOverlay && this.InteractiveRunContent != null);
                // Runs after the change so FindHelpTopic sees the new selection.
                UpdateHelpContext();
            }
        }

        /// <summary>
        /// Gets or sets the navigation item selection which determines information that is shown in Run workspace (e.g. graphs, log information, etc.).
        /// </summary>
        public RunViewNavigationItemSelection RunNavigationItemSelection
        {
            get => this._runNavigationItemSelection;

            // Public, unlike SelectedViewModel. Setting it alone only changes the highlighted
            // navigation item, not the shown view.
            set
            {
                if (this._runNavigationItemSelection == value)
                {
                    return;
                }

                this._runNavigationItemSelection = value;
                this.RaisePropertyChanged(() => this.RunNavigationItemSelection);
            }
        }

        /// <summary>
        /// Gets the command needed to show graphs.
        /// </summary>
        public ICommand ShowRunSensorgramsViewCommand { get; private set; }

        /// <summary>
        /// Method to show sensorgram view.
        /// </summary>
        public void ShowRunSensorgramsView()
        {
            // Every Show method sets the navigation item first and the view model second. The
            // SelectedViewModel setter then updates command-sequence visibility and help context.
            this.RunNavigationItemSelection = RunViewNavigationItemSelection.Sensorgram;
            this.SelectedViewModel = this.RunOverlay;
        }


        /// <summary>
        /// Gets the command needed to show properties.
        /// </summary>
        public ICommand ShowRunPropertiesViewCommand { get; private set; }

        /// <summary>
        /// Method to show properties view.
        /// </summary>
        public void ShowRunPropertiesView()
        {
            this.RunNavigationItemSelection = RunViewNavigationItemSelection.Properties;
            this.SelectedViewModel = this.RunInformation;
        }

        /// <summary>
        /// Gets the command needed to show run results.
        /// </summary>
        public ICommand ShowRunResultsViewCommand { get; private set; }

        /// <summary>
        /// Method to show result view.
        /// </summary>
        public void ShowRunResultsView()
        {
            this.RunNavigationItemSelection = RunViewNavigationItemSelection.Results;
            this.SelectedViewModel = this.RunResult;
        }

        /// <summary>
        /// Gets the command needed to show configuration and instrument status snapshot.
        /// </summary>
        public ICommand ShowRunConfigurationViewCommand { get; private set; }

        /// <summary>
        /// Method to show configuration view.
        /// </summary>
        public void ShowRunConfigurationView()
        {
            // Configuration is one of the three views that ControlSoftwareOnServiceModeChanged
            // leaves when service mode ends.
            this.RunNavigationItemSelection = RunViewNavigationItemSelection.Configuration;
            this.SelectedViewModel = this.RunConfiguration;
        }

        /// <summary>
        /// Gets the command needed to show instrument status.
        /// </summary>
        public ICommand ShowRunStatusSnapshotViewCommand { get; private set; }

        /// <summary>
        /// Method to show instrument status view.
        /// </summary>
        public void ShowRunStatusSnapshotView()
        {
            // Status snapshot is also left for Properties when service mode is switched off.
            this.RunNavigationItemSelection = RunViewNavigationItemSelection.StatusSnapshot;
            this.SelectedViewModel = this.RunStatusSnapshot;
        }

        /// <summary>
        /// Gets the command for showing used method.
        /// </summary>
        public ICommand ShowRunUsedMdlMethodViewCommand { get; private set; }

        /// <summary>
        /// Method to show used method view.
        /// </summary>
        public void ShowRunUsedMdlMethodView()
        {
            // The used-method view is the third view that is dropped in favour of Properties
            // outside service mode.
            this.RunNavigationItemSelection = RunViewNavigationItemSelection.UsedMdlMethod;
            this.SelectedViewModel = this.RunUsedMdlMethod;
        }

        /// <summary>
        /// Gets or sets the current run step.
        /// </summary>
        public string StepName
        {
            get => this._stepName;

            set
            {
                // Compared with string equality, so assigning an equal text raises no
                // notification.
                if (this._stepName == value)
                {
                    return;
                }

                this._stepName = value;
                this.RaisePropertyChanged(() => this.StepName);
            }
        }

        /// <summary>
        /// Overlayed view model;
        /// </summary>
        public RunOverlayViewModel RunOverlay
        {
            get => this._runOverlayViewModel;

            // Set to null in Dispose, which is why the callbacks reach the overlay with null
            // checks or null-conditional calls.
            private set
            {
                if (this._runOverlayViewModel != value)
                {
                    this._runOverlayViewModel = value;
                    this.RaisePropertyChanged(() => this.RunOverlay);
                }
            }
        }

        /// <summary>
        /// Gets the output view model;
        /// </summary>
        public RunInformationViewModel RunInformation
        {
            get => this._runInformationViewModel;

            // Cleared in Dispose. The members that use it without a null check, such as
            // IsRunPropertiesAvailable and OnRunReady, rely on it being set.
            private set
            {
                if (this._runInformationViewModel != value)
                {
                    this._runInformationViewModel = value;
                    this.RaisePropertyChanged(() => this.RunInformation);
                }
            }
        }

        /// <summary>
        /// Gets the configuration view model.
        /// </summary>
        public RunConfigurationViewModel RunConfiguration
        {
            get => this._runConfigurationViewModel;

            private set
            {
                if (this._runConfigurationViewModel == value)
                {
                    return;
                }

                this._runConfigurationViewModel = value;
                this.RaisePropertyChanged(() => this.RunConfiguration);
            }
        }

        /// <summary>
        /// Gets the run instrument status view model.
        /// </summary>
        public RunStatusSnapshotViewModel RunStatusSnapshot
        {
            get => this._runStatusSnapshotViewModel;

            private set
            {
                if (this._runStatusSnapshotViewModel == value)
                {
                    return;
                }

                this._runStatusSnapshotViewModel = value;
                this.RaisePropertyChanged(() => this.RunStatusSnapshot);
            }
        }

        /// <summary>
        /// Gets the run used method view model.
        /// </summary>
        public RunUsedMdlMethodViewModel RunUsedMdlMethod
        {
            get => this._runUsedMdlMethodViewModel;

            private set
            {
                if (this._runUsedMdlMethodViewModel == value)
                {
                    return;
                }

                this._runUsedMdlMethodViewModel = value;
                this.RaisePropertyChanged(() => this.RunUsedMdlMethod);
            }
        }

        /// <summary>
        /// Gets the result view model.
        /// </summary>
        public RunResultViewModel RunResult
        {
            get => this._runResult;

            // Cleared in Dispose. OnToolReportUpdated calls it without a null check.
            private set
            {
                if (this._runResult != value)
                {
                    this._runResult = value;
                    this.RaisePropertyChanged(() => this.RunResult);
                }
            }
        }

        /// <summary>
        /// Checks whether results is already exists
        /// </summary>
        public bool ResultExists
        {
            get
            {
                // Starts false, so a missing model, run type or RunData gives false.
                bool bResult = false;
                if (this.Model != null && this.Model.RunType != null && this.Model.RunData != null)
                {
                    // Only the application types RunResultViewModel shows a result for can report
                    // results. Any other type returns false even when RunData is present.
                    if (this.Model.RunType.ApplicationType == RunTypeEnumeration.Immobilization ||
                        this.Model.RunType.ApplicationType == RunTypeEnumeration.ToolDriver)
                    {
                        // RunData is already known to be non-null here, so this additionally
                        // rejects empty RunData. For example, a ToolDriver run with empty RunData
                        // still returns false.
                        if (!string.IsNullOrEmpty(this.Model.RunData))
                        {
                            bResult = true;
                        }
                    }
                }

                return bResult;
            }
        }

        /// <summary>
        /// Both the Internal and Service levels count as service mode. Any other level hides the
        /// service-only views.
        /// </summary>
        public bool IsServiceMode => ControlSoftware.ServiceMode == ServiceModeLevel.Internal ||
                                     ControlSoftware.ServiceMode == ServiceModeLevel.Service;

        /// <summary>
        /// False for a view model created without a run until OnRunStarted assigns the run to
        /// RunInformation, after which this property change is raised.
        /// </summary>
        public bool IsRunPropertiesAvailable => this.RunInformation.Model != null;

        #endregion

        #region IDisposable Support

        /// <summary>
        /// Event handlers are detached before the children are disposed, so neither the service
        /// mode handler nor Run_StateChanged can run against cleared references. Each child is
        /// disposed and then set to null, which also raises its property change.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    if (this.ControlSoftware != null)
                    {
                        this.ControlSoftware.ServiceModeChanged -= this.ControlSoftwareOnServiceModeChanged;
                    }

                    if (this.Model != null)
                    {
                        // The handler is removed only when StateChanged reports a non-null value.
                        // Model is then cleared.
                        if (this.Model.StateChanged != null)
                        {
                            this.Model.StateChanged -= this.Run_StateChanged;
                        }

                        this.Model = null;
                    }

                    if (this.RunOverlay != null)
                    {
                        this.RunOverlay.Dispose();
                        this.RunOverlay = null;
                    }

                    if (this.RunInformation != null)
                    {
                        this.RunInformation.Dispose();
                        this.RunInformation = null;
                    }

                    if (this.RunConfiguration != null)
                    {
                        this.RunConfiguration.Dispose();
                        this.RunConfiguration = null;
                    }

                    if (this.RunUsedMdlMethod != null)
                    {
                        this.RunUsedMdlMethod.Dispose();
                        this.RunUsedMdlMethod = null;
                    }

                    if (this.RunResult != null)
                    {
                        this.RunResult.Dispose();
                        this.RunResult = null;
                    }
                }

                this._disposed = true;
            }

            // Called on every Dispose call, including repeated ones after _disposed is set.
            base.Dispose(disposing);
        }

        #endregion

        #region Callback implementation

        /// <summary>
        /// Null arguments are ignored. Otherwise the notification is passed to the overlay only
        /// while it exists.
        /// </summary>
        public void OnBurstNotification(MethodBurstNotificationEventArgs args)
        {
            if (args == null)
            {
                return;
            }

            if (this.Logger.IsDebugEnabled)
            {
                this.Logger.Debug("OnBurstNotification: " + args.Reason);
            }

            if (this.RunOverlay != null)
            {
                this.RunOverlay.BurstNotification(args);
            }
        }

        public void OnDataReceivedHandshake(MethodDataReceivedHandshakeEventArgs args)
        {
            if (args == null)
            {
                return;
            }

            if (this.Logger.IsDebugEnabled)
            {
                this.Logger.Debug("OnDataReceivedHandshake");
            }

            // With no WPF Application, for example outside a running UI, the receipt is confirmed
            // at once on the calling thread.
            var dispatcher = System.Windows.Application.Current;

            if (dispatcher == null)
            {
                args.ConfirmThatDataIsReceived();
            }
            else
            {
                // Send confirmation on main thread.
                dispatcher.Dispatcher.BeginInvoke(DispatcherPriority.Background, args.ConfirmThatDataIsReceived);
            }
        }

        /// <summary>
        /// Null arguments only raise an error message box. No step name update or forwarding
        /// happens.
        /// </summary>
        public void OnRunStarted(MethodRunStartedEventArgs args)
        {
            if (args == null)
            {
                this.DialogService.ShowMessageBoxError("Some run data is missing. Method may be incomplete.");
                return;
            }
            
            if (this.Logger.IsDebugEnabled)
            {
                this.Logger.Debug("OnRunStarted: " +  args.Run.Name);
            }

            // True only when the view model was created without a run, so the run delivered here
            // is bound once to the children. Later starts keep the existing model.
            if (this.Model == null)
            {
                this.Model = args.Run;
                this.RunInformation.Model = args.Run;
                this.RunUsedMdlMethod.Model = args.Run;

                // Also attaches Run_StateChanged. The constructor calls this only with a non-null
                // model and this branch only with a null one, so along these paths the handler is
                // attached at most once.
                this.SetRunConfigurationAndStatusSnapshot(args.Run.EnvironmentKeyWord);
                
                // RunName and IsRunPropertiesAvailable are derived from the model and
                // RunInformation.Model, so bindings must be told they changed.
                this.RaisePropertyChanged(() => this.RunName);
                this.RaisePropertyChanged(() => this.IsRunPropertiesAvailable);
            }

            // Runs on every start, so the step name reflects the model's current state even when
            // no StateChanged event has fired.
            this.SetStepName();
            this.RunOverlay?.RunStarted(args);
        }

        /// <summary>
        /// A model in state X yields "Run (X)". A null model yields "Run " with a trailing space
        /// and no state.
        /// </summary>
        private void SetStepName()
        {
            this.StepName = this.Model == null ? "Run " : "Run (" + this.Model.State + ")";
        }

        /// <summary>
        /// The notification is raised after forwarding because the new cycle can change the cycle
        /// count that IsCycleNavigationVisible checks.
        /// </summary>
        public void OnCycleStarted(MethodCycleStartedEventArgs args)
        {
            if (this.Logger.IsDebugEnabled)
            {
                this.Logger.Debug("OnCycleStarted");
            }

            this.RunOverlay?.CycleStarted(args);
            this.RaisePropertyChanged(() => IsCycleNavigationVisible);
        }

        /// <summary>
        /// Curve start and data-append events carry no logic here beyond logging and forwarding to
        /// the overlay.
        /// </summary>
        public void OnCurveStarted(MethodCurveStartedEventArgs args) 
        {
            if (this.Logger.IsDebugEnabled)
            {
                this.Logger.Debug("OnCurveStarted: " + args.Curve.CurveName);
            }

            this.RunOverlay?.CurveStarted(args);
        }

        public void OnCurveDataAppend(MethodCurveDataAddedEventArgs args)
        {
            if (this.Logger.IsDebugEnabled)
            {
                this.Logger.Debug("OnCurveDataAppend: " + args.Curve.CurveName);
            }

            this.RunOverlay?.CurveDataAppend(args);
        }

        /// <summary>
        /// Only logged. Nothing is forwarded for a finished curve.
        /// </summary>
        public void OnCurveReady(MethodCurveReadyEventArgs args)
        {
            if (this.Logger.IsDebugEnabled)
            {
                this.Logger.Debug("OnCurveReady: " + args.Curve.CurveName);
            }
        }

        /// <summary>
        /// Cycle completion is forwarded to the overlay.
        /// </summary>
        public void OnCycleReady(MethodCycleReadyEventArgs args)
        {
            if (this.Logger.IsDebugEnabled)
            {
                this.Logger.Debug("OnCycleReady");
            }

            this.RunOverlay?.CycleReady(args);
        }

        /// <summary>
        /// The logger check is null-safe here, unlike in the other callbacks. The step name is then
        /// rebuilt from Model.State, RunInformation is refreshed and the overlay is told the run is
        /// ready.
        /// </summary>
        public void OnRunReady(MethodRunReadyEventArgs args)
        {
            if (this.Logger?.IsDebugEnabled ?? false)
            {
                this.Logger.Debug("OnRunReady: " + args.Run.Name);
            }

            this.StepName = "Run (" + this.Model.State + ")";
            this.RunInformation.Refresh();
            this.RunOverlay?.RunReady(args);
        }

        /// <summary>
        /// The three injection callbacks log the curve id and forward to the overlay's matching
        /// method.
        /// </summary>
        public void OnInjectionDataReady(MethodInjectionDataEventArgs args)
        {
            if (this.Logger.IsDebugEnabled)
            {
                this.Logger.Debug("OnInjectDataReady: " + args.Curve.CurveId);
            }

            this.RunOverlay?.InjectionDataReady(args);
        }

        public void OnInjectionDataAdded(MethodInjectionDataEventArgs args)
        {
            if (this.Logger.IsDebugEnabled)
            {
                this.Logger.Debug("OnInjectDataAdded: " + args.Curve.CurveId);
            }

            this.RunOverlay?.InjectionDataAdded(args);
        }

        public void OnInjectionDataStarted(MethodInjectionDataEventArgs args)
        {
            if (this.Logger.IsDebugEnabled)
            {
                this.Logger.Debug("OnInjectDataStarted: " + args.Curve.CurveId);
            }

            this.RunOverlay?.InjectionDataStarted(args);
        }

        /// <summary>
        /// Cycle events are logged with the cycle id and forwarded.
        /// </summary>
        public void OnCycleEventsAdded(MethodCycleEventEventArgs args)
        {
            if (this.Logger.IsDebugEnabled)
            {
                this.Logger.Debug("OnCycleEventsAdded: " + args.Cycle.CycleId);
            }

            this.RunOverlay?.CycleEventsAdded(args);
        }

        /// <summary>
        /// Report points are logged with the curve id and forwarded.
        /// </summary>
        public void OnReportPointAdded(MethodReportPointAddedEventArgs args)
        {
            if (this.Logger.IsDebugEnabled)
            {
                this.Logger.Debug("OnReportPointAdded: " + args.Curve.CurveId);
            }

            this.RunOverlay?.ReportPointAdded(args);
        }

        /// <summary>
        /// Text lines are accepted and discarded.
        /// </summary>
        public void OnAppendLines(string lines)
        {
        }

        /// <summary>
        /// Only logged.
        /// </summary>
        public void OnMethodNotified(MethodNotifiedEventArgs args)
        {
            if (this.Logger.IsDebugEnabled)
            {
                this.Logger.Debug("MethodNotified: " + args.Message);
            }
        }

        /// <summary>
        /// Status messages are accepted and ignored.
        /// </summary>
        public void OnMethodStatusMessage(MethodStatusMessageEventArgs args)
        {
        }

        /// <summary>
        /// Re-evaluates ResultExists and refreshes the result controls from the current model. It
        /// does not switch the view to Results even when a result now exists.
        /// </summary>
        public void OnToolReportUpdated(ToolReportUpdatedEventArgs args)
        {
            this.RaisePropertyChanged(() => this.ResultExists);
            this.RunResult.UpdateControls(this.Model);
        }

        /// <summary>
        /// The flag is dropped when the overlay has already been cleared by Dispose.
        /// </summary>
        public void WaitingForStableTemperature(bool isWaiting)
        {
            if (this.RunOverlay != null)
            {
                this.RunOverlay.IsWaitingForStableTemperature = isWaiting;
            }
        }

        #region Private methods

        /// <summary>
        /// One dictionary parsed from the environment keyword feeds both the configuration view and
        /// the status snapshot view. It needs Model to be non-null, because it also attaches the
        /// state change handler.
        /// </summary>
        private void SetRunConfigurationAndStatusSnapshot(string environmentKeyWord)
        {
            var configEnvironment = new SerializableSectionStringDictionary(environmentKeyWord);
            this.RunConfiguration.SetInstrumentConfiguration(configEnvironment);
            this.RunStatusSnapshot.SetInstrumentStatus(configEnvironment);
            
            this.Model.StateChanged += this.Run_StateChanged;
        }

        /// <summary>
        /// Keeps the step name in line with the run state, in the same "Run (X)" form as
        /// SetStepName.
        /// </summary>
        private void Run_StateChanged(object sender, EventArgs args)
        {
            this.StepName = "Run (" + this.Model.State + ")";
        }

        /// <summary>
        /// Pushes the new mode to RunInformation. When the mode is no longer service mode and a
        /// service-only view is shown, it falls back to Properties. For example, a user viewing the
        /// status snapshot when the level drops to a non-service level is moved to Properties.
        /// IsServiceMode is notified in every case.
        /// </summary>
        private void ControlSoftwareOnServiceModeChanged(object sender, EventArgs eventArgs)
        {
            if (this.RunInformation != null)
            {
                this.RunInformation.IsServiceMode = this.IsServiceMode;

                if (IsServiceMode == false)
                {
                    if (this.SelectedViewModel == RunConfiguration ||
                        this.SelectedViewModel == RunStatusSnapshot ||
                        this.SelectedViewModel == RunUsedMdlMethod)
                    {
                        ShowRunPropertiesView();
                    }
                }
            }

            this.RaisePropertyChanged(() => this.IsServiceMode);
        }

        /// <summary>
        /// The overlay, information and result views have their own topics. Configuration, status
        /// snapshot, used method or a null selection fall back to the default topic.
        /// </summary>
        public HelpPages FindHelpTopic()
        {
            var contextHelpTopic = HelpPages.RunPageVariablesProcedureInstructions;
            if (this.SelectedViewModel is RunOverlayViewModel)
            {
                contextHelpTopic = HelpPages.RunPageGraphs;
            }
            else if (this.SelectedViewModel is RunInformationViewModel)
            {
                contextHelpTopic = HelpPages.RunPageOutputProperties;
            }
            else if (this.SelectedViewModel is RunResultViewModel)
            {
                contextHelpTopic = HelpPages.RunPageResults;
            }

            return contextHelpTopic;
        }

        /// <summary>
        /// Does nothing when no help manager was supplied. Otherwise it replaces the current
        /// context with one built from FindHelpTopic.
        /// </summary>
        private void UpdateHelpContext()
        {
            if (this._help != null)
            {
                this._help.CurrentContext = new ControlHelpInstrumentBasedContext(this.FindHelpTopic());
            }
        }

        #endregion

        #endregion
    }
}
