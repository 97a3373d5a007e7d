/*
 * Drives an interactive instrument run. It keeps the method's assay steps (cycles) and a command
 * queue, tracks which cycle the user is viewing against which one is running, and turns queued
 * commands into MDL that goes to the instrument through the call router. Unless the instance is
 * read-only, the constructor creates the first step and starts the queue's first cycle. Users then
 * add, move and ready commands, and after each command WaitForNextReadyCommandToStart fetches the
 * next booked queue item. That item either starts the pending new or copied cycle, ends or
 * auto-stops the run, or has its MDL generated and started. StartNewCycle and StartNewCopyCycle
 * only prepare the next step; the switch happens when the queue yields its end-of-cycle item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Common.Positioning.RackPositions;
using ParameterModel = Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterModel;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using MethodBuilderConfiguration = Solrato.Platform20.Control.MethodBuilderModel.MethodBuilderConfiguration;
using PositioningHandler = Solrato.Platform20.Control.MethodBuilderModel.PositioningHandler;
using Solrato.Platform20.Control.InteractiveRunBusiness.Positioning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Control.MethodBuilderModel.CommandModels;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.CycleSelector;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Common.FeatureManagement;
using System.Linq.Expressions;
using System.Globalization;

namespace Solrato.Platform20.Control.InteractiveRunBusiness
{
    /// <summary>
    /// Interactive Run Wizard Model class.
    /// </summary>
    public sealed class InteractiveRunModel : IInteractiveRunInstrumentCallRouterCallback, ICycleSelector
    {
        #region FIELDS

        /// <summary>
        /// Left null when the instance is read-only. Every member that reads it without a null
        /// check, including CyclePositioner and the listener methods, therefore needs a writable
        /// instance.
        /// </summary>
        private readonly InteractiveRunCommandQueue _queue;
        private readonly InteractiveRunMdlGeneration _mdlGeneration;
        /// <summary>
        /// The step the user has selected, which is not always the running one. It is assigned only
        /// through CurrentCycleAssayStep, whose setter classifies each change.
        /// </summary>
        private AssayStep _currentCycleAssayStep;
        private readonly InteractiveRunInstrumentCallRouter _instrumentCallRouter;
        /// <summary>
        /// Remembers the running step while the user views another cycle, so the next command's
        /// cycle data can still be read from the step that is executing. It is set when the view
        /// leaves a running step and cleared when the view returns to one.
        /// </summary>
        private AssayStep _runningInBackgroundCycleAssayStep;
        /// <summary>
        /// Together with _isStartNewCopyCycle, set by StartNewCycle or StartNewCopyCycle. The
        /// setter consumes both by reporting the next selection change as NewCycleStarted.
        /// WaitForNextReadyCommandToStart reads the copy flag to choose between a copied and a
        /// fresh cycle.
        /// </summary>
        private bool _isStartNewCycle;
        private bool _isStartNewCopyCycle = false;
        /// <summary>
        /// The step prepared by StartNewCycle or StartNewCopyCycle. It is handed to the queue when
        /// the end-of-cycle item arrives and cleared again after that.
        /// </summary>
        private AssayStep _newAssayStep = null;
        private readonly IRunMethodTemplateProvider _runMethodTemplateProvider;
        /// <summary>
        /// Counts commands added in the active cycle. Every add or copy raises it and RemoveCommand
        /// lowers it. It is reset to zero in the constructor and whenever a new cycle is requested,
        /// and IsMaxNoOfCommands compares it against a limit.
        /// </summary>
        private int NoOfCommandsInActiveCycle = 0;
        private readonly ILogger _logger = LogManager.GetLogger<InteractiveRunModel>();
        #endregion FIELDS


        #region PROPERTIES

        public MethodBuilderConfiguration MethodBuilderConfiguration { get; }

        /// <summary>
        /// Gets the dialog service instance.
        /// </summary>
        public IDialogService DialogService { get; }

        private NotificationManager NotificationManager { get; }

        private System.Windows.Threading.Dispatcher Dispatcher { get; }

        public RackDefinitions RackDefinitions { get; }

        public IPositioningHandler PositioningHandler { get; }

        public InstrumentCapabilities InstrumentCapabilities { get; }

        public IInjectionStopper InjectionStopper { get; }

        /// <summary>
        /// Read from the queue, so it is only usable when the instance is not read-only.
        /// </summary>
        public IInteractiveRunPositioner CyclePositioner { get { return _queue.Positioner; } }

        public Method Method { get; }

        public IFullParameterModel ParameterModel { get; }

        /// <summary>
        /// Gets whether the InteractiveRun is readonly or not.
        /// </summary>
        public bool IsReadOnly { get; }
        #endregion PROPERTIES

        /// <summary>
        /// Constructor.
        /// </summary>
        public InteractiveRunModel(Method method,
                                   MethodBuilderConfiguration configuration,
                                   InstrumentCapabilities capabilities,
                                   InteractiveRunInstrumentCallRouter instrumentCallRouter,
                                   RackDefinitions rackDefinitions,
                                   IInjectionStopper injectionStopper,
                                   ParameterModel parameterModel,
                                   PositioningHandler positioningHandler,
                                   InteractiveRunCommandQueue queue,
                                   InteractiveRunMdlGeneration mdlGeneration,
                                   IRunMethodTemplateProvider runMethodTemplateProvider,
                                   IDialogService dialogService,
                                   NotificationManager notificationManager,
                                   System.Windows.Threading.Dispatcher dispatcher,
                                   bool isReadOnly)
        {
            Method = method;
            MethodBuilderConfiguration = configuration;
            InstrumentCapabilities = capabilities;
            RackDefinitions = rackDefinitions;
            ParameterModel = parameterModel;
            PositioningHandler = positioningHandler;
            _runMethodTemplateProvider = runMethodTemplateProvider;
            DialogService = dialogService;
            // Only these two arguments are null-checked. Both are needed in the auto-stop branch
            // of WaitForNextReadyCommandToStart, where the alert is posted through the dispatcher.
            NotificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            Dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            IsReadOnly = isReadOnly;
            ClearCommandCount();
            // In read-only mode the router, stopper, MDL generation and queue are never stored, no
            // callback is registered and no step is created. Only the members that check _queue
            // for null stay usable then.
            if (!isReadOnly)
            {
                _instrumentCallRouter = instrumentCallRouter;
                // Registers this object, which implements
                // IInteractiveRunInstrumentCallRouterCallback, as the router's callback target.
                _instrumentCallRouter.SetCallback(this);
                InjectionStopper = injectionStopper;
                _mdlGeneration = mdlGeneration;
                _queue = queue;
           
                // The first cycle's step is appended to Method.AssaySteps and given to the queue.
                // CurrentCycleAssayStep is not set here, so a cycle must be selected before
                // commands are added, because CreateInteractiveRunCommandModel reads it.
                AssayStep assayStep = CreateNewAssayStep();
                _queue.StartNewCycle(assayStep);
            }
        }

        /// <summary>
        /// Current method step
        /// </summary>
        public AssayStep CurrentCycleAssayStep
        {
            get
            {
                return _currentCycleAssayStep;
            }

            set
            {
                // Assigning the same step again raises nothing. The checks run in order: a pending
                // new-cycle request wins, then leaving a running step, then entering one. Example:
                // step A runs and the user selects B, giving FromRunningCycle with background step
                // A. Selecting A again gives ToRunningCycle and clears the background step. Going
                // from B to C with neither running gives BetweenNonRunningCycles.
                if (_currentCycleAssayStep != value)
                {
                    CycleChangedType changedType;
                    if (_isStartNewCycle ||_isStartNewCopyCycle)
                    {
                        // Both flags are cleared, so only the first change after a new-cycle
                        // request is reported as NewCycleStarted.
                        _isStartNewCycle = false;
                        _isStartNewCopyCycle = false;
                        changedType = CycleChangedType.NewCycleStarted;
                    }
                    else if (IsStepRunning(_currentCycleAssayStep))
                    {
                        _runningInBackgroundCycleAssayStep = _currentCycleAssayStep;
                        changedType = CycleChangedType.FromRunningCycle;
                    }
                    else if (IsStepRunning(value))
                    {
                        _runningInBackgroundCycleAssayStep = null;
                        changedType = CycleChangedType.ToRunningCycle;
                    }
                    else
                    {
                        changedType = CycleChangedType.BetweenNonRunningCycles;
                    }
                    // Stored before the event is raised, so handlers that read
                    // CurrentCycleAssayStep already see the new step.
                    _currentCycleAssayStep = value;
                    CycleChangedEventArgs args = new CycleChangedEventArgs(changedType);
                    CycleChanged?.Invoke(this, args);
                }
            }
        }
        /// <summary>
        /// Event that will be triggered when the selected cycle is changed
        /// </summary>
        public event EventHandler<Interfaces.CycleSelector.CycleChangedEventArgs> CycleChanged;

        public void AddQueueStateChangedListener(QueueStateChangedEventHandler queueStateChangedEventHandler)
        {
            _queue.QueueStateChanged += queueStateChangedEventHandler;
        }

        public void RemoveQueueStateChangedListener(QueueStateChangedEventHandler queueStateChangedEventHandler)
        {
            _queue.QueueStateChanged -= queueStateChangedEventHandler;
        }

        public void AddCommandStartedListener(CommandStartedEventHandler commandStartedEventHandler)
        {
            _queue.CommandStarted += commandStartedEventHandler;
        }

        public void RemoveCommandStartedListener(CommandStartedEventHandler commandStartedEventHandler)
        {
            _queue.CommandStarted -= commandStartedEventHandler;
        }

        /// <summary>
        /// The listener is attached both to this model's PauseStateChanged, raised by
        /// ProgressCountdownChanged, and to the queue's event, so it hears pause changes from
        /// either source. The remove method detaches both.
        /// </summary>
        public void AddPauseStateChangedListener(PauseStateChangedEventHandler pauseStateChangedEventHandler)
        {
            PauseStateChanged += pauseStateChangedEventHandler;
            _queue.PauseStateChanged += pauseStateChangedEventHandler;
        }

        public void RemovePauseStateChangedListener(PauseStateChangedEventHandler pauseStateChangedEventHandler)
        {
            PauseStateChanged -= pauseStateChangedEventHandler;
            _queue.PauseStateChanged -= pauseStateChangedEventHandler;
        }

        /// <summary>
        /// Each of these three methods asks whether at least one queued command is in the given
        /// state.
        /// </summary>
        public bool AnyCommandRunning()
        {
            return _queue.AnyCommandInState(CommandState.Running);
        }
        public bool AnyCommandNotReadyToRun()
        {
            return _queue.AnyCommandInState(CommandState.NotReadyToRun);
        }

        public bool AnyCommandReadyToRun()
        {
            return _queue.AnyCommandInState(CommandState.ReadyToRun);
        }

        public CommandState GetCommandState(Guid commandId)
        {
            return _queue[commandId];
        }

        /// <summary>
        /// Flow cell numbers are looked up in the method's used and reference lists.
        /// </summary>
        public bool IsFlowCellUsed(int flowCell)
        {
            return Method.UseFlowCells.Contains(flowCell);
        }

        public bool IsFlowCellRef(int flowCell)
        {
            return Method.ReferenceFlowCells.Contains(flowCell);
        }

        /// <summary>
        /// Each add overload bumps the per-cycle count and wraps the queued command in a view model
        /// bound to the current step.
        /// </summary>
        public InteractiveRunCommandModel AddCommand(BaseCommand command)
        {
            _queue.AddCommand(command);
            IncreaseCommandCount();
            return CreateInteractiveRunCommandModel(command);
        }

        public InteractiveRunCommandModel AddCommand(CommandType commandType)
        {
            // The queue creates the command of the given type and returns it for wrapping.
            BaseCommand newCommand = _queue.AddCommand(commandType, -1);
            IncreaseCommandCount();
            return CreateInteractiveRunCommandModel(newCommand);
        }

        /// <summary>
        /// Copy and Add command depending on the <b>CommandId</b>
        /// </summary>
        /// <param name="commandId">
        /// Unique command Id
        /// </param>
        /// <returns>
        /// <b>InteractiveRunCommandModel</b>
        /// </returns>
        public InteractiveRunCommandModel CopyAndAddCommand(Guid commandId)
        {
            BaseCommand command = _queue.CopyAndAddCommand(commandId);
            IncreaseCommandCount();
            return CreateInteractiveRunCommandModel(command);
        }

        private void IncreaseCommandCount()
        {
            NoOfCommandsInActiveCycle++;

        }
        private void ReduceCommandCount()
        {
            NoOfCommandsInActiveCycle--;

        }

        private void ClearCommandCount()
        {
            NoOfCommandsInActiveCycle = 0;
        }

        /// <summary>
        /// Returns true while more commands may be added. With 42 commands counted it is still
        /// true; once the count reaches 43 it is false.
        /// </summary>
        public bool IsMaxNoOfCommands()
        {
            if (NoOfCommandsInActiveCycle < 43)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The identifier joins the current step's transient id, the command id and the first child
        /// command's id, or Guid.Empty when the command has no children. Channel selections are
        /// copied into new ChannelSelection objects.
        /// </summary>
        private InteractiveRunCommandModel CreateInteractiveRunCommandModel(BaseCommand command)
        {
            CommandIdentifier commandId = new CommandIdentifier(CurrentCycleAssayStep.TransientUniqueId,
                                                                command.UniqueId,
                                                                (command.ChildCommands != null && command.ChildCommands.Count  > 0) ? command.ChildCommands[0].UniqueId : Guid.Empty);
            FlowPathModel flowPathModel = new FlowPathModel(command);
            return new InteractiveRunCommandModel(ParameterModel,
                                                  commandId,
                                                  command.CommandType,
                                                  CurrentCycleAssayStep.ChannelSelections.Select(c => new ChannelSelection(c.ChannelNumber, c.IsChannelUsed)),
                                                  flowPathModel,
                                                  this);
        }

        /// <summary>
        /// Lowers the count to match the add methods. The queue's result tells the caller whether
        /// the command was removed.
        /// </summary>
        public bool RemoveCommand(Guid commandId)
        {
            ReduceCommandCount();
            return _queue.TryRemoveCommand(commandId);
        }

        /// <summary>
        /// from and to are positions within the queue.
        /// </summary>
        public bool MoveCommand(int from, int to)
        {
            return _queue.TryMoveCommand(from, to);
        }

        /// <summary>
        /// Asks the queue to move the command from NotReadyToRun to ReadyToRun. SetCommandEdit asks
        /// for the reverse so the command can be edited.
        /// </summary>
        public void SetCommandReadyToStart(Guid commandId)
        {
            _queue.TryChangeCommandState(commandId, CommandState.NotReadyToRun, CommandState.ReadyToRun);
        }

        public void SetCommandEdit(Guid commandId)
        {
            _queue.TryChangeCommandState(commandId, CommandState.ReadyToRun, CommandState.NotReadyToRun);
        }

        public CommandType GetCommandType(Guid commandIdentifier)
        {
            return _queue.GetCommandType(commandIdentifier);
        }

        /// <summary>
        /// Each start subscribes PauseChanged to the stopper, so resume-enabled changes reach the
        /// queue while this command runs. WaitForNextReadyCommandToStart unsubscribes it when the
        /// command completes.
        /// </summary>
        public void CommandStarted(Guid commandId, TimeSpan estimatedRunTime)
        {
            _queue.QueuedCommandStarted(commandId, estimatedRunTime);
            if (InjectionStopper != null)
            {
                InjectionStopper.ResumeEnabledChanged += PauseChanged;
            }
        }

        private void PauseChanged(object sender, EventArgs e)
        {
            _queue.QueuedCommandPauseStateChanged(InjectionStopper.ResumeEnabled);
        }

        /// <summary>
        /// Runs after a command finishes. The running command is marked completed and the pause
        /// subscription dropped first. The next item is awaited and acted on only when success is
        /// true, but the method template is updated on every call.
        /// </summary>
        public async void WaitForNextReadyCommandToStart(bool success)
        {
            _queue.MarkRunningCommandAsCompleted();

            if (InjectionStopper != null)
            {
                InjectionStopper.ResumeEnabledChanged -= PauseChanged;
            }
            if (success)
            {
                // Waits until the queue has a ready item and books it; the item's type decides the
                // branch.
                RunQueueItem next = await _queue.WaitForNextReadyItemAndBookAsync();

                // This branch reads _newAssayStep.Name, so it relies on StartNewCycle or
                // StartNewCopyCycle having set it before the queue yields this item. The router is
                // told to end the cycle only when the queue accepts the new step.
                if (next is EndCycleQueueItem)
                {
                    if (_isStartNewCopyCycle)
                    {
                        if (_queue.StartNewCopyCycle(_newAssayStep))
                        {
                            _instrumentCallRouter.EndCycleAndStartNewCycle(
                                _mdlGeneration.NewCycleMdl(_newAssayStep.Name));

                        }
                    }
                    else if (_queue.StartNewCycle(_newAssayStep))
                    {
                       
                        _instrumentCallRouter.EndCycleAndStartNewCycle(
                            _mdlGeneration.NewCycleMdl(_newAssayStep.Name));
                        
                    }
                    // Cleared whether or not the queue accepted the step, so a later end-of-cycle
                    // item needs a fresh request.
                    _newAssayStep = null;
                }
                else if (next is EndRunQueueItem)
                {
                    _instrumentCallRouter.EndInteractiveRun();
                }
                else if (next is CycleExceededMaxTimeQueueItem)
                {
                    // The run is stopped first. The alert is then added through the dispatcher,
                    // since the code after an await may not be on the dispatcher's thread.
                    await _instrumentCallRouter.AutoStopInteractiveRunAsync();
                    Dispatcher.Invoke(() =>
                    {
                        NotificationManager.AddNotificationAlert(new DoNothingNotificationHandler("Interactive run ended", "Since the run reached the maximal allowed cycle length it was ended and saved"),
                                true, null, "Confirm", null);
                    });
                }
                else
                {
                    BaseCommand command = next.Command;

                    // The command's hotel position comes from the cycle positioner. It may be
                    // null, and then both rack names below are empty strings.
                    HotelPosition hotelPosition = CyclePositioner.GetPosition(command.UniqueId).HotelPosition;

                    // The rack names are the file names, without extension, of the first and
                    // second entries of the tray at the position's index.
                    string hotelOneRack = hotelPosition != null ? Method.Hotel.Trays[hotelPosition.TrayIndex][0].RackDefinition.FileNameWithoutExtension : "";
                    string hotelTwoRack = hotelPosition != null ? Method.Hotel.Trays[hotelPosition.TrayIndex][1].RackDefinition.FileNameWithoutExtension : "";


                    CommandCycleData commandCycleDataAtStepOfCommand;

                    // The command is first sought in the first cycle run of the step running in
                    // the background, because the user may be viewing another cycle while it runs.
                    // If it is not found there, or no such step exists, the selected step's first
                    // cycle run is searched. Commands are matched by reference.
                    CommandCycleData commandCycleDataOfCommand = _runningInBackgroundCycleAssayStep?.CycleRunCollection.First()
                                                                    .CycleDataRow.CommandCycleDataList
                                                                    .Find(cmd => cmd.Command == command);
                    if (commandCycleDataOfCommand == null)
                    {
                        commandCycleDataAtStepOfCommand = CurrentCycleAssayStep.CycleRunCollection.First().CycleDataRow.CommandCycleDataList
                                                                               .Find(cmd => cmd.Command == command);
                    }
                    else
                    {
                        commandCycleDataAtStepOfCommand = commandCycleDataOfCommand;
                    }
                    CommandCycleData commandCycleData = commandCycleDataAtStepOfCommand;

                    // The MDL is built from the command, its hotel position and racks, its cycle
                    // data and the method's concentration unit settings.
                    string mdl = _mdlGeneration.GenerateMdl(command, hotelPosition, hotelOneRack, hotelTwoRack,
                                            commandCycleData, Method.ConcentrationUnitSettings);

                    // The run time estimated from the same MDL goes to CommandStarted before the
                    // command is sent. This marks the command as started in the queue and wires up
                    // pause handling first.
                    CommandStarted(command.UniqueId, _instrumentCallRouter.EstimateRunTime(mdl));

                    _instrumentCallRouter.StartCommand(mdl);
                }
            }
            // Uses the router's current run data; nothing is written when it is null.
            UpdateMethodTemplateDefinition(_instrumentCallRouter.RunData);
        }

        /// <summary>
        /// Re-persists Method into the run's template definition and rebuilds its feature list from
        /// scratch. Example: a method using two features yields three entries, those two mapped to
        /// FeatureControlSoftwareValue and then Base.
        /// </summary>
        public void UpdateMethodTemplateDefinition(Run run)
        {
            if (run != null)
            {
                MethodTemplate mt = _runMethodTemplateProvider.GetMethodTemplate(run);
                mt.Definition = PersistHandler.Persist(Method);

                // An existing list is cleared rather than replaced, so the same collection
                // instance is kept.
                if (mt.Features == null)
                {
                    mt.Features = new List<FeatureMethodTemplate>();
                }
                else
                {
                    mt.Features.Clear();
                }

                foreach (Feature f in Method.GetUsedFeatures())
                {
                    // Each feature's value is mapped onto the enum member of the same name.
                    FeatureControlSoftwareValue fcsv = EnumConverter.MapByName<FeatureControlSoftwareValue>(f.FeatureValue);
                    mt.Features.Add(new FeatureMethodTemplate { Value = fcsv });
                }

                // The base feature is always recorded, whatever features the method uses.
                mt.Features.Add(new FeatureMethodTemplate { Value = FeatureControlSoftwareValue.Base });

                _runMethodTemplateProvider.SetMethodTemplate(run, mt);
            }
        }
        /// <summary>
        /// Re-raises the flag as AbortRunEnabledChangedEvent.
        /// </summary>
        public void AbortRunEnabledChanged(bool isAbortRunEnabled)
        {
            AbortRunEnabledChangedEvent?.Invoke(this, new AbortRunEnabledChangedEventArgs(isAbortRunEnabled));
        }

        public event EventHandler<AbortRunEnabledChangedEventArgs> AbortRunEnabledChangedEvent; //This is to communicate down to the UI

        /// <summary>
        /// Raises this model's PauseStateChanged, which AddPauseStateChangedListener subscribes
        /// alongside the queue's event.
        /// </summary>
        public void ProgressCountdownChanged(bool isPaused)
        {
            PauseStateChanged?.Invoke(isPaused);
        }

        public event PauseStateChangedEventHandler PauseStateChanged;

        /// <summary>
        /// cycleId is an index into Method.AssaySteps. An index past the end creates a general step
        /// numbered one above the highest NameIdentifier, or 1 when there are no steps, and adds it
        /// at that index. Example: with steps 1, 2 and 3, SelectCycle(3) adds step 4 and selects
        /// it. Selection goes through the setter, so CycleChanged fires.
        /// </summary>
        public void SelectCycle(int cycleId)
        {
            AssayStep selectedStep = Method.AssaySteps.ElementAtOrDefault(cycleId);
            if (selectedStep != null)
            {
                CurrentCycleAssayStep = Method.AssaySteps[cycleId];
            }
            else
            {
                int newCycleNumber = Method.AssaySteps.Any() ? Method.AssaySteps.Max(x => x.NameIdentifier) + 1 : 1;
                AssayStep newAssayStep = new AssayStep(Method.ChannelSelections, AssayStepType.General, newCycleNumber);
                Method.AssaySteps.AddStep(cycleId, newAssayStep);
                CurrentCycleAssayStep = newAssayStep;
            }
        }

        /// <summary>
        /// Returns the selected step's index in Method.AssaySteps, the same index SelectCycle
        /// takes.
        /// </summary>
        public int GetSelectedCycle()
        {
            return Method.AssaySteps.IndexOf(CurrentCycleAssayStep);
        }

        /// <summary>
        /// Only prepares the switch. The new step is created and appended to Method.AssaySteps now
        /// and the queue marks the cycle complete. The cycle itself starts in
        /// WaitForNextReadyCommandToStart when the end-of-cycle item is reached. The count restarts
        /// at zero, and the method always returns true.
        /// </summary>
        public bool StartNewCycle()
        {
            _isStartNewCycle = true;
            _isStartNewCopyCycle = false;
            _newAssayStep = CreateNewAssayStep();
            _queue.MarkCycleAsComplete();
            _instrumentCallRouter.CurrentCallbackEnded();
            ClearCommandCount();
            _logger.Info(String.Format(CultureInfo.InvariantCulture, "New Cycle"));
            return true;
        }

        /// <summary>
        /// Same sequence as StartNewCycle, but the prepared step is a copy of the selected one. The
        /// copy flag makes WaitForNextReadyCommandToStart call StartNewCopyCycle on the queue.
        /// </summary>
        public bool StartNewCopyCycle()
        {
            _isStartNewCycle = false;
            _isStartNewCopyCycle = true;
            _newAssayStep = CopyCurrentCycleAssayStep();
            _queue.MarkCycleAsComplete();
            _instrumentCallRouter.CurrentCallbackEnded();
            ClearCommandCount();
            _logger.Info(String.Format(CultureInfo.InvariantCulture, "New Cycle - Copy"));
            return true;
        }

        /// <summary>
        /// Marks the queue so the run ends once the queue empties. EndInteractiveRun, by contrast,
        /// tells the router to end at once.
        /// </summary>
        public void EndRunWhenQueueIsEmpty()
        {
            _queue.MarkAsEndRun();
        }

        /// <summary>
        /// AddStep both creates the general step with the method's channel selections and appends
        /// it.
        /// </summary>
        private AssayStep CreateNewAssayStep()
        {
            AssayStep assayStep = Method.AssaySteps.AddStep(Method, AssayStepType.General, Method.ChannelSelections);
            return assayStep;
        }

        /// <summary>
        /// Clones the selected step, drops every EjectTray command from the clone's template and
        /// adds a fresh cycle data row. It then carries the position-lock flags and per-channel
        /// solution data over from the source step's first cycle run.
        /// </summary>
        internal AssayStep CopyCurrentCycleAssayStep()
        {
            AssayStep assayStep = CurrentCycleAssayStep.Clone(Method.AssaySteps);
            List<BaseCommand> injectDistinctCommands= assayStep.CycleTemplate.CommandList.Where(c=>c.CommandType== CommandType.EjectTray).ToList();
            foreach (BaseCommand command in injectDistinctCommands)
            {
                assayStep.CycleTemplate.RemoveCommand(command, false);
            }

            CycleInstance assayStepCycleData = assayStep.AddCycleDataRow();

            // Commands are paired with their data by Name, taking the first match on each side.
            // Rows and channels are then copied by index, so the source must have at least as many
            // rows and channels, in the same order.
            foreach (var newCommand in assayStep.CycleTemplate.CommandList)
            {
                var positionRows =
                    assayStepCycleData.CycleDataRow.CommandCycleDataList.First(x => x.Command.Name == newCommand.Name)
                        .PositionRows
                        .ToList();

                var step1CommandData = CurrentCycleAssayStep.CycleRunCollection
                    .First().CycleDataRow.CommandCycleDataList.First(x => x.Command.Name == newCommand.Name).PositionRows
                    .ToList();

                for (int i = 0; i < positionRows.Count; i++)
                {
                    positionRows[i].PositionLocked = step1CommandData[i].PositionLocked;
                }

                var channels = assayStepCycleData.CycleDataRow.CommandCycleDataList.First(x => x.Command.Name == newCommand.Name).PositionRows
                    .SelectMany(x => x.Channels).ToList();

                var step1Channels = CurrentCycleAssayStep.CycleRunCollection.First().CycleDataRow.CommandCycleDataList
                    .First(x => x.Command.Name == newCommand.Name).PositionRows.SelectMany(x => x.Channels).ToList();

                for (int i = 0; i < channels.Count; i++)
                {
                    if (step1Channels[i].SolutionPosition != null)
                    {
                        // A new InjectPosition and HotelPosition are built from the source's rack
                        // position and position, so the copy gets its own position object.
                        // Channels whose source has no position keep their own.
                        channels[i].SolutionPosition = new InjectPosition
                        (
                            new HotelPosition(
                                step1Channels[i]
                                    .SolutionPosition.HotelPosition.GetRackPosition(),
                                step1Channels[i]
                                    .SolutionPosition.HotelPosition.Position)
                        );
                    }
                    channels[i].SolutionName = step1Channels[i].SolutionName;
                    channels[i].Concentration = step1Channels[i].Concentration;
                    channels[i].Dilution = step1Channels[i].Dilution;
                    channels[i].MolecularWeight = step1Channels[i].MolecularWeight;
                }
            }

            // The finished copy is appended to the method's step list.
            Method.AssaySteps.AddStep(assayStep);

            return assayStep;
        }

        /// <summary>
        /// False in read-only mode, where there is no queue; otherwise the queue decides for the
        /// selected step.
        /// </summary>
        public bool IsNewCycleAllowed() => _queue != null && _queue.IsNewCycleAllowed(CurrentCycleAssayStep);

        public bool IsCurrentStepRunning() => IsStepRunning(CurrentCycleAssayStep);

        /// <summary>
        /// Also false without a queue, so in read-only mode the CurrentCycleAssayStep setter
        /// reports selection changes as BetweenNonRunningCycles.
        /// </summary>
        private bool IsStepRunning(AssayStep cycleAssayStep) => _queue != null && _queue.IsStepRunning(cycleAssayStep);

        /// <summary>
        /// Returns an empty sequence rather than null when there is no queue.
        /// </summary>
        public IEnumerable<BaseCommand> NotStartedCommands()
        {
            return _queue?.GetNotYetStartedCommands() ?? Enumerable.Empty<BaseCommand>();
        }

        /// <summary>
        ///  Updated to include wash status flag.
        /// </summary>
        /// <param name="abortWithWash">status of the wash.</param>
        public void AbortInteractiveRun(bool abortWithWash)
        {
            // Passes the wash flag straight to the router.
            _instrumentCallRouter.AbortInteractiveRun(abortWithWash);
        }

        public void EndInteractiveRun()
        {
            _instrumentCallRouter.EndInteractiveRun();
        }
    }
}
