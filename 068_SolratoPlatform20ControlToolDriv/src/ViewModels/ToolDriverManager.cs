/*
 * Runs multi-step tool procedures on the instrument and keeps one view model per running request,
 * keyed by request id. StartProcedure builds a method template from the tool data and queues the
 * tool with the control software, passing this object as the callback.
 * GetCurrentlyStartedToolViewModel must come next: it reads the tool data and template stored by
 * StartProcedure, creates the view model and subscribes to InstrumentActivityReady. Failure,
 * removal, completion and finished aborts all go through CleanUpToolDriverQueue, which disposes
 * the request's view model, and then tell the control software that handling is done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Resources.Components.Masthead;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Control.ApplicationManagement;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.Control.ToolDriver.Models;
using Solrato.Platform20.Control.ToolDriver.Services;
using Solrato.Platform20.DAL.Entity.Models;
using Viking.Pipeline;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
    /// <summary>
    /// Serves as the tool workspace and as the multi-step driver callback that the control software
    /// calls for abort, removal, failure, reset and runtime estimates.
    /// </summary>
    public class ToolDriverManager : WorkspaceViewModelBase<MethodTemplate>, IMultistepDriverCallback
    {
        /// <summary>
        /// Set by StartProcedure and handed to the next view model that
        /// GetCurrentlyStartedToolViewModel creates, so a second StartProcedure before that call
        /// replaces it.
        /// </summary>
        private MethodTemplate _currentMethodTemplate;

        private readonly IControlSoftware _controlSoftware;
        private readonly CommonViewModelManager _commonViewModelManager;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Paired with _currentMethodTemplate: written by StartProcedure and read when the view
        /// model is created.
        /// </summary>
        private ToolData _toolData;
        private readonly IRunMethodTemplateProvider _runMethodTemplateProvider;

        public IInstrumentCommandConfiguration Configuration { get; }
        private ILogHandler LogHandler { get; }
        private ILogger Logger { get; }
        private AssayManager AssayManager { get; }
        private SolratoSessionInfo Session { get; }
        private INavigator Navigator { get; }
        private IPipelineStage<RackDefinitions> RackDefinitions { get; }
        private IPipelineStage<FullSystemConfiguration> SystemConfiguration { get; }

        /// <summary>
        /// Holds the view models of requests still running. Entries are added in
        /// GetCurrentlyStartedToolViewModel and removed only by CleanUpToolDriverQueue or cleared
        /// on Dispose.
        /// </summary>
        private Dictionary<Guid, ToolDriverMethodViewModel> _currentToolDriverMethodViewModelDictionary =
            new Dictionary<Guid, ToolDriverMethodViewModel>();

        /// <summary>
        /// The base gets no model and a service locator that holds only the dialog service and the
        /// log handler.
        /// </summary>
        public ToolDriverManager(
            IControlSoftware controlSoftware,
            IInstrumentCommandConfiguration configuration,
            IZoomControl zoom,
            CommonViewModelManager commonViewModelManager,
            IDialogService dialogService,
            ILogHandler logHandler,
            AssayManager assayManager,
            SolratoSessionInfo session,
            INavigator navigator,
            IPipelineStage<RackDefinitions> rackDefinitions,
            IPipelineStage<FullSystemConfiguration> systemConfiguration,
            IRunMethodTemplateProvider runMethodTemplateProvider)
            : base(null, CreateServiceLocator(dialogService, logHandler))
        {
            LogHandler = logHandler;

            // The logger is looked up by the runtime type, so a derived class logs under its own
            // name.
            Logger = LogManager.Instance.GetLogger(GetType());
            if (Logger.IsDebugEnabled)
                Logger.Debug("Creating MaintenanceWorkspaceViewModel");

            _commonViewModelManager = commonViewModelManager;
            _dialogService = dialogService;
            _controlSoftware = controlSoftware;
            _runMethodTemplateProvider = runMethodTemplateProvider;

            Configuration = configuration;
            Zoom = zoom;

            AssayManager = assayManager;
            Session = session;
            Navigator = navigator;
            RackDefinitions = rackDefinitions;
            SystemConfiguration = systemConfiguration;
        }

        /// <summary>
        /// With abort enabled, the instrument aborts and cleanup waits for the Aborted state in
        /// ControlSoftwareInstrumentActivityReady. Otherwise pending activities are marked as
        /// needing user interaction and the request is cleaned up at once.
        /// </summary>
        public void AbortActivity(Guid requestId, bool abortWithWash)
        {
            if (_controlSoftware.IsAbortEnabled)
            {
                _controlSoftware.Abort(abortWithWash);
            }
            else
            {
                _controlSoftware.SetAllPendingActivitiesToStateUserInteractionRequired();
                HandleAbortCompleted(requestId);
            }
        }

        /// <summary>
        /// The view model is cleaned up before the control software is told the abort is handled.
        /// </summary>
        private void HandleAbortCompleted(Guid requestId)
        {
            CleanUpToolDriverQueue(requestId);
            _controlSoftware.MultiStepActivityAbortHandlingIsDone(requestId);
        }

        public void RemoveActivity(Guid requestId)
        {
            CleanUpToolDriverQueue(requestId);
            _controlSoftware.MultiStepActivityRemovalHandlingIsDone(requestId);
        }

        public void HandleActionFailed(Guid requestId)
        {
            CleanUpToolDriverQueue(requestId);
            _controlSoftware.MultiStepActivityFailureHandlingIsDone(requestId);
        }

        /// <summary>
        /// Unknown ids, a missing current step or a step that is not a RunPage leave the view model
        /// unchanged. From a run page it steps back one page.
        /// </summary>
        public void ActivityResetToLatestUserInteractionState(Guid requestId)
        {
            if (_currentToolDriverMethodViewModelDictionary.ContainsKey(requestId))
            {
                var toolViewModel = _currentToolDriverMethodViewModelDictionary[requestId];
                if (toolViewModel.CurrentStep == null) return;

                if (toolViewModel.CurrentStep.Content.Model is RunPage)
                {
                    toolViewModel.ShowPreviousStepCommand.Execute();
                }
            }
        }

        /// <summary>
        /// Returns an empty RuntimePrediction(0) when the request is unknown or its model, page
        /// table or current sequence is missing. Otherwise it returns the model's own
        /// ToolRuntimePredictor after updating it in place.
        /// </summary>
        public IRuntimePredictor EstimatedTimeOfAllRunSteps(Guid requestId)
        {
            var predictedTime = new RuntimePrediction(0);
            if (!_currentToolDriverMethodViewModelDictionary.ContainsKey(requestId))
            {
                return predictedTime;
            }

            var toolDriver = _currentToolDriverMethodViewModelDictionary[requestId];
            if (toolDriver == null)
            {
                return predictedTime;
            }

            if (toolDriver.ToolDriverModel == null)
            {
                return predictedTime;
            }

            if (toolDriver.ToolDriverModel.PageTable == null)
            {
                return predictedTime;
            }

            if (toolDriver.ToolDriverModel.CurrentPageSequence == null)
            {
                return predictedTime;
            }

            // The sequence name is matched, ignoring case, against the part of each page table key
            // before ':', as LoadPages does, so a sequence "Run" selects "RUN:BUFFEROPTIONS=AB" but
            // not "RUN_MAIN". First throws if no key matches.
            var pagesToRun = toolDriver.ToolDriverModel.PageTable[toolDriver.ToolDriverModel.PageTable.Keys
                .First(key => key.Split(':')[0].Equals(toolDriver.ToolDriverModel.CurrentPageSequence.Split(':')[0], StringComparison.OrdinalIgnoreCase))];
            // The buffer position is taken from the selected pages and set on the predictor before
            // the step times are summed.
            var bufferPositionToUse = ToolDriverModel.GetBufferPositionToUse(pagesToRun);

            var runtimePredictor = toolDriver.ToolDriverModel.ToolRuntimePredictor;
            runtimePredictor.UseBufferPosition = bufferPositionToUse;
            // The whole page table is passed along with the selected pages.
            ToolDriverModel.GetTimeOfAllSteps(toolDriver.ToolDriverModel.PageTable, pagesToRun, runtimePredictor);
            ToolDriverModel.UpdateRuntimePredictor(pagesToRun, runtimePredictor);
            return runtimePredictor;
        }

        /// <summary>
        /// Only stores state and queues the tool. The view model is created later, when
        /// GetCurrentlyStartedToolViewModel is called with the request id.
        /// </summary>
        public void StartProcedure(ToolData toolData)
        {
            _toolData = toolData;
            _currentMethodTemplate = GetMethodTemplate(toolData);

            // The tool name from ToolInformationData labels the queue entry, and the tool id
            // identifies it.
            _controlSoftware.AddToolToQueue(_currentMethodTemplate.Description, toolData.Id, this);
        }

        /// <summary>
        /// Uses the tool data and template from the latest StartProcedure. Rack definitions and the
        /// needle capabilities are read from their pipeline stages at this moment.
        /// </summary>
        public ToolDriverMethodViewModel GetCurrentlyStartedToolViewModel(Guid requestId, IMainNavigationControl mainNavigationControl, NotificationManager notificationManager)
        {
            // Each call adds one subscription, and each CleanUpToolDriverQueue for a known id
            // removes one.
            _controlSoftware.InstrumentActivityReady += ControlSoftwareInstrumentActivityReady;
            var newToolDriverMethodViewModel = new ToolDriverMethodViewModel(_toolData, _currentMethodTemplate, requestId, _controlSoftware, mainNavigationControl, notificationManager, this, _commonViewModelManager, Zoom, _dialogService, LogHandler, AssayManager, Session, Navigator, RackDefinitions.GetValue(), SystemConfiguration.GetValue().Capabilities.Needles, _runMethodTemplateProvider);
            // Dictionary.Add throws ArgumentException if this request id is already stored.
            _currentToolDriverMethodViewModelDictionary.Add(requestId, newToolDriverMethodViewModel);
            return newToolDriverMethodViewModel;
        }

        public IZoomControl Zoom { get; }

        /// <summary>
        /// Events for requests without a stored view model are ignored. Failed and Aborted states
        /// go to their handlers. Other states can close the tool only when the current step is the
        /// last one.
        /// </summary>
        private void ControlSoftwareInstrumentActivityReady(object sender, InstrumentActivityReadyEventArgs e)
        {
            var requestId = e.Activity.RequestId;
            if (!_currentToolDriverMethodViewModelDictionary.TryGetValue(requestId, out var toolViewModel))
                return;

            if (e.Activity.State == InstrumentActivityState.Failed)
            {
                HandleActionFailed(requestId);
                return;
            }

            if (e.Activity.State == InstrumentActivityState.Aborted)
            {
                HandleAbortCompleted(requestId);
                return;
            }

            var userConfirmationBeforeClose = false;
            if (toolViewModel.LastRunStep != null)
            {
                userConfirmationBeforeClose = toolViewModel.LastRunStep.Content?.Model?.UserConfirmationBeforeClose ?? false;
            }

            if (toolViewModel.ToolDriverModel?.ToolRuntimePredictor != null)
            {
                // Keeps the runtime predictor on the buffer position the instrument reports now,
                // not the one chosen from the pages.
                toolViewModel.ToolDriverModel.ToolRuntimePredictor.UseBufferPosition = _controlSoftware.Buffer.Position;
            }

            var currentToolDriverNavigationStepViewModel = toolViewModel.CurrentStep;
            var currentModel = currentToolDriverNavigationStepViewModel?.Content?.Model;
            if (currentModel == null)
                return;

            // Activity updates on earlier steps only refresh the buffer position above.
            if (!currentToolDriverNavigationStepViewModel.IsLastStep)
                return;

            if (currentToolDriverNavigationStepViewModel.IsLastStep)
            {
                // On the last step, the current page's own setting decides whether the user must
                // confirm before the tool closes.
                userConfirmationBeforeClose = currentModel.UserConfirmationBeforeClose;
            }

            // For example, a Ready activity on a last RunPageViewModel without a confirmation flag
            // completes the tool. With the flag set, or on another page type, the view model stays
            // open.
            if (e.Activity.State == InstrumentActivityState.Ready && !userConfirmationBeforeClose)
            {
                if (currentToolDriverNavigationStepViewModel.Content is RunPageViewModel ||
                    currentToolDriverNavigationStepViewModel.Content is RunWithCurvesViewModel)
                {
                    ToolCompletedSuccessfully(requestId);
                }
            }
        }

        /// <summary>
        /// Only a last run step whose content is a RunPageViewModel has a notification to remove.
        /// Null inputs return quietly.
        /// </summary>
        private static void RemoveUserInputRequiredNotification(ToolDriverMethodViewModel toolViewModel)
        {
            if (toolViewModel == null || toolViewModel.LastRunStep == null)
                return;

            var runPageViewModel = toolViewModel.LastRunStep.Content as RunPageViewModel;
            if (runPageViewModel == null)
                return;

            runPageViewModel.RemoveCurrentNotification();
        }

        /// <summary>
        /// Cleanup comes first, so the view model is gone before the control software is told that
        /// completion is handled.
        /// </summary>
        public void ToolCompletedSuccessfully(Guid requestId)
        {
            CleanUpToolDriverQueue(requestId);
            _controlSoftware.MultiStepActivityCompletionHandlingIsDone(requestId);
        }

        /// <summary>
        /// Unknown ids do nothing, so calling it again for the same request has no effect.
        /// </summary>
        private void CleanUpToolDriverQueue(Guid requestId)
        {
            if (_currentToolDriverMethodViewModelDictionary.ContainsKey(requestId))
            {
                // The notification is removed while the view model is still undisposed.
                RemoveUserInputRequiredNotification(_currentToolDriverMethodViewModelDictionary[requestId]);
                // Removes one handler subscription, matching the one added when this request's
                // view model was created.
                _controlSoftware.InstrumentActivityReady -= ControlSoftwareInstrumentActivityReady;
                _currentToolDriverMethodViewModelDictionary[requestId].Dispose();
                _currentToolDriverMethodViewModelDictionary.Remove(requestId);
            }
        }

        /// <summary>
        /// Only these two services are registered, so the base can resolve dialogs and logging and
        /// nothing else from it.
        /// </summary>
        private static IServiceLocator CreateServiceLocator(IDialogService dialogService, ILogHandler logHandler)
        {
            var serviceLocator = new InjectableServiceLocator();
            serviceLocator.Add(dialogService);
            serviceLocator.Add(logHandler);
            return serviceLocator;
        }

        /// <summary>
        /// Builds a Tool-type template from the tool file. The tool id becomes the name and the raw
        /// file content becomes the definition. The single service-mode flag gates both running and
        /// viewing.
        /// </summary>
        internal static MethodTemplate GetMethodTemplate(ToolData toolData)
        {
            var methodTemplate = new MethodTemplate
            {
                Name = toolData.Id,
                MethodTemplateType = MethodTemplateType.Tool,
                Description = toolData.ToolInformationData.Name,
                Definition = toolData.OriginalFileContent,
                IsServiceModeRequiredToRun = toolData.ToolPresentationData.IsServiceModeRequired,
                IsServiceModeRequiredToView = toolData.ToolPresentationData.IsServiceModeRequired
            };
            return methodTemplate;
        }

        /// <summary>
        /// A fixed name, whichever tool is running.
        /// </summary>
        public override string Name
        {
            get { return "Maintenance"; }
        }

        private bool _disposed = false;

        /// <summary>
        /// Managed cleanup runs once: it unsubscribes, removes each view model's notification and
        /// disposes it, then empties the dictionary.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_controlSoftware != null)
                        _controlSoftware.InstrumentActivityReady -= ControlSoftwareInstrumentActivityReady;

                    if (_currentToolDriverMethodViewModelDictionary != null)
                    {
                        // Iterates over a copied list of the view models, not over the
                        // dictionary's live value collection.
                        foreach (var toolViewModel in _currentToolDriverMethodViewModelDictionary.Values.ToList())
                        {
                            RemoveUserInputRequiredNotification(toolViewModel);
                            toolViewModel?.Dispose();
                        }
                        _currentToolDriverMethodViewModelDictionary.Clear();
                    }
                }
                _disposed = true;
            }

            // The base Dispose is called on every call, even after this instance has already been
            // disposed.
            base.Dispose(disposing);
        }
    }
}
