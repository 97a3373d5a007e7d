/*
 * Drives the command list of an interactive run. It builds command view models from the current
 * cycle's template, lets the user add, copy, move and remove commands, and turns queue events into
 * tile state and a progress bar. Two containers are kept: the displayed one, and a background one
 * that holds the running cycle's view models while the user looks at another cycle. CycleChanged
 * moves commands between them. When the run is not read-only, the constructor registers queue,
 * start and pause listeners, and Dispose unregisters them. A one-second timer estimates progress
 * by comparing a stopwatch against the command's estimated run time.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Timers;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.InteractiveRunBusiness;
using Solrato.Platform20.Control.MethodBuilderModel.CommandModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;
using Solrato.Platform20.DAL.Entity.Models;
using InjectionType = Solrato.Platform20.Common.MethodBuilderModel.Models.InjectionType;

#endregion

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
    /// <summary>
    /// Implements several callback interfaces, so the flow path view, each command form, the tie
    /// commands and the selection synchronizer all report back to this one object, which forwards
    /// changes to the run model.
    /// </summary>
    public sealed class CommandsViewModel : PropertyChangedNotifier,
        IFlowPathViewModelCallback,
        IInteractiveRunCommandViewModelCallback,
        ICopyRemoveCallback,
        IFlowPathCommandViewModelCallback,
        ICommandSelectionSynchronizerCallback<IInteractiveRunCommand>,
        IDisposable
    {
        /// <summary>
        /// Owner whose SelectedCommandViewModel holds the command form currently open for editing;
        /// reading and writing it is how selection is shared outside this class.
        /// </summary>
        private readonly ICommandsViewModelCallback _callback;
        private readonly InteractiveRunModel _interactiveRunModel;
        /// <summary>
        /// Commands shown in the flow path view; it is cleared and rebuilt on most cycle changes.
        /// </summary>
        private readonly CommandsContainer<IInteractiveRunCommand> _commandsContainer;

        /// <summary>
        /// Holds the running cycle's view models, with their state and progress, while a different
        /// cycle is displayed; it is empty whenever the running cycle itself is displayed.
        /// </summary>
        private readonly CommandsContainer<IInteractiveRunCommand>
            _runningCycleInBackgroundCommandsContainer;

        private readonly InteractiveRunCommandViewModelFactory _interactiveRunCommandViewModelFactory;
        /// <summary>
        /// Created for each started command and set back to null by StopProgressTimer, so null
        /// means no progress is being animated.
        /// </summary>
        private System.Timers.Timer _progressTimer;
        /// <summary>
        /// Measures how long the current command has run; it is stopped and started with queue
        /// pauses so paused time does not count toward progress.
        /// </summary>
        private readonly Stopwatch _commandRunningTime = new Stopwatch();
        /// <summary>
        /// Tile that ProgressCycle writes progress into; set each time a command starts.
        /// </summary>
        private IInteractiveRunCommand _runningCommand;
        /// <summary>
        /// Estimated run time in seconds; at zero or below, ProgressCycle reports zero progress.
        /// </summary>
        private double _estimatedRunningTime;
        private readonly DelegateCommand _newCycleCommand;
        private readonly DelegateCommand _copyCycleCommand;
        private bool _isAddCycleAvailable = true;
        private bool _isAddCycleEnabled;

        /// <summary>
        /// If the background container has any commands, the user is viewing another cycle and the
        /// running cycle lives there; otherwise the displayed container is the running cycle.
        /// </summary>
        private CommandsContainer<IInteractiveRunCommand> CommandsContainerOfRunningCycle =>
            _runningCycleInBackgroundCommandsContainer.Commands.Any()
                ? _runningCycleInBackgroundCommandsContainer
                : _commandsContainer;

        public ICommand NewCycleCommand => _newCycleCommand;
        public ICommand CopyCycleCommand => _copyCycleCommand;
        public FlowPathViewModel FlowPathViewModel { get; }

        /// <summary>
        /// Empty when adding a cycle is enabled, so a tooltip only explains the disabled state.
        /// </summary>
        public string IsAddCycleEnabledToolTip =>
            _isAddCycleEnabled ? string.Empty : "A cycle cannot be added until ongoing command has finished";

        public bool IsAddCycleAvailable
        {
            get => _isAddCycleAvailable;
            set
            {
                // Skipping equal values avoids raising change notifications that change nothing.
                if (_isAddCycleAvailable == value)
                {
                    return;
                }

                _isAddCycleAvailable = value;
                RaisePropertyChanged(() => IsAddCycleAvailable);
            }
        }

        public bool IsAddCycleEnabled
        {
            get => _isAddCycleEnabled;

            set
            {
                if (_isAddCycleEnabled == value)
                {
                    return;
                }

                _isAddCycleEnabled = value;
                RaisePropertyChanged(() => IsAddCycleEnabled);
                // The tooltip is derived from this flag, so it must be refreshed together with it.
                RaisePropertyChanged(() => IsAddCycleEnabledToolTip);
            }
        }

        /// <summary>
        /// Each entry in the add-command list wraps AddNewCommand for one command type. The
        /// selection synchronizer gets a lambda over _commandsContainer, so it reads the
        /// container's current contents on every call instead of a snapshot.
        /// </summary>
        public CommandsViewModel(
            ICommandsViewModelCallback callback,
            InteractiveRunModel interactiveRunModel,
            IEnumerable<InjectionType> availableInjectionTypesAnalyteCommand)
        {
            _callback = callback;
            // A null run model throws ArgumentNullException; every later member depends on it.
            _interactiveRunModel = interactiveRunModel ?? throw new ArgumentNullException(nameof(interactiveRunModel));

            AddQueueStateChangedListener();

            var availableCommands = new List<CommandTypeViewModel>
            {
                new CommandTypeViewModel("Analyte",
                    new DelegateCommand(() => { AddNewCommand(CommandType.Analyte); })),
                new CommandTypeViewModel("Capture",
                    new DelegateCommand(() => { AddNewCommand(CommandType.Capture); })),
                new CommandTypeViewModel("Enhancement",
                    new DelegateCommand(() => { AddNewCommand(CommandType.Enhancement); })),
                new CommandTypeViewModel("Regeneration",
                    new DelegateCommand(() => { AddNewCommand(CommandType.Regeneration); })),
                new CommandTypeViewModel("General",
                    new DelegateCommand(() => { AddNewCommand(CommandType.General); })),
                new CommandTypeViewModel("Wash",
                    new DelegateCommand(() => { AddNewCommand(CommandType.Wash); })),
                new CommandTypeViewModel("Eject tray",
                    new DelegateCommand(() => { AddNewCommand(CommandType.EjectTray); }))
            };

            _commandsContainer = new CommandsContainer<IInteractiveRunCommand>(new List<IInteractiveRunCommand>());
            ICommandSelectionSynchronizer commandSelectionSynchronizer =
                new CommandSelectionSynchronizer<IInteractiveRunCommand>(
                    new CommandSelectionSynchronizerCommandsProvider<IInteractiveRunCommand>(() =>
                        _commandsContainer.Commands), this);

            _runningCycleInBackgroundCommandsContainer =
                new CommandsContainer<IInteractiveRunCommand>(new List<IInteractiveRunCommand>());

            // T100 instruments use the two-flow-cell path view; every other instrument
            // type uses the six-flow-cell view.
            if (interactiveRunModel.MethodBuilderConfiguration.SystemConfiguration.InstrumentTypeEnum ==
                InstrumentType.SolratoT100)
            {
                // The flow path view model receives the displayed container itself, so anything
                // added to _commandsContainer appears as a tile in it.
                FlowPathViewModel = new FlowPathWith2FlowCellsViewModel(availableCommands, _commandsContainer, true,
                    false, false, this);
            }
            else
            {
                FlowPathViewModel = new FlowPathWith6FlowCellsViewModel(availableCommands, _commandsContainer, true,
                    false, false, this);
            }

            // Adding commands stays off until UpdateAtCycleChanged finds that the current step is
            // running.
            FlowPathViewModel.IsAddCommandEnabled = false;

            _newCycleCommand = new DelegateCommand(NewCycle);
            _copyCycleCommand = new DelegateCommand(CopyCycle);
            var tieCommandFactory = new TieCommandFactory(this, commandSelectionSynchronizer);

            _interactiveRunCommandViewModelFactory = new InteractiveRunCommandViewModelFactory(
                interactiveRunModel,
                tieCommandFactory,
                availableInjectionTypesAnalyteCommand);
        }

        /// <summary>
        /// Clears the selection, then sets add-command, drag-drop and add-cycle availability from
        /// the run model. On a writable run, commands are created editable only when the displayed
        /// cycle is running. The switch keeps the running cycle's view models alive across cycle
        /// changes. For example, on moving from running cycle 3 to finished cycle 2,
        /// FromRunningCycle copies cycle 3's tiles into the background container, and the displayed
        /// container is then rebuilt read-only from cycle 2's template. On a read-only run the
        /// switch is skipped and the rebuild is always read-only.
        /// </summary>
        private void UpdateAtCycleChanged(Interfaces.CycleSelector.CycleChangedType cycleChangedType)
        {
            CloseSettings();
            bool isCreateCommandAsReadOnly = true;
            FlowPathViewModel.IsAddCommandVisible = _interactiveRunModel.IsCurrentStepRunning();
            FlowPathViewModel.IsAddCommandEnabled = _interactiveRunModel.IsCurrentStepRunning();
            FlowPathViewModel.IsDragDropAllowed = _interactiveRunModel.IsCurrentStepRunning();
            IsAddCycleAvailable = _interactiveRunModel.IsCurrentStepRunning();
            IsAddCycleEnabled = _interactiveRunModel.IsNewCycleAllowed();
            bool isReadOnly = _interactiveRunModel.IsReadOnly;
            if (!isReadOnly)
            {
                var isCurrentCycleRunning = _interactiveRunModel.IsCurrentStepRunning();
                isCreateCommandAsReadOnly = !isCurrentCycleRunning;

                switch (cycleChangedType)
                {
                    case Interfaces.CycleSelector.CycleChangedType.BetweenNonRunningCycles:
                        break;
                    case Interfaces.CycleSelector.CycleChangedType.FromRunningCycle:
                    {
                        // Clearing first makes sure the background container holds only the cycle
                        // being left, never tiles from an earlier visit.
                        _runningCycleInBackgroundCommandsContainer.ClearCommands();
                        foreach (var command in _commandsContainer.Commands)
                        {
                            _runningCycleInBackgroundCommandsContainer.AddCommand(command);
                        }
                    }
                        break;

                    case Interfaces.CycleSelector.CycleChangedType.ToRunningCycle:
                    {
                        // Moving the preserved view models back keeps their running state and
                        // progress; rebuilding them from the template would lose both.
                        _commandsContainer.ClearCommands();
                        foreach (var command in _runningCycleInBackgroundCommandsContainer.Commands)
                        {
                            _commandsContainer.AddCommand(command);
                        }

                        // Emptying the background container makes CommandsContainerOfRunningCycle
                        // point at the displayed container again.
                        _runningCycleInBackgroundCommandsContainer.ClearCommands();
                        // Returns early so AddExistingCommandsToCommandsContainer does not replace
                        // the restored view models.
                        return;
                    }
                    case Interfaces.CycleSelector.CycleChangedType.NewCycleStarted:
                    {
                        _runningCycleInBackgroundCommandsContainer.ClearCommands();
                        // A new cycle starts with both containers empty before it is rebuilt from
                        // the new template.
                        _commandsContainer.ClearCommands();
                    }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(cycleChangedType), cycleChangedType,
                            null);
                }
            }

            // Reached for BetweenNonRunningCycles, FromRunningCycle, NewCycleStarted and every
            // read-only run.
            AddExistingCommandsToCommandsContainer(isCreateCommandAsReadOnly);
        }

        /// <summary>
        /// Rebuilds the displayed container from the current step's CycleTemplate.CommandList, one
        /// view model per template command, in list order.
        /// </summary>
        private void AddExistingCommandsToCommandsContainer(bool isCreateCommandAsReadOnly)
        {
            _commandsContainer.ClearCommands();

            foreach (var command in _interactiveRunModel.CurrentCycleAssayStep.CycleTemplate.CommandList)
            {
                var assayStepIndex = _interactiveRunModel.CurrentCycleAssayStep.TransientUniqueId;
                // When ChildCommands is null, ?. yields null and null > 0 is false, so both a
                // missing list and an empty list give Guid.Empty.
                var childCommandId = command.ChildCommands?.Count > 0 ? command.ChildCommands[0].UniqueId : Guid.Empty;
                var commandIdentifier =
                    new CommandIdentifier(assayStepIndex, command.UniqueId, childCommandId);
                var flowPathModel =
                    new FlowPathModel(command);

                var interactiveRunCommandModel = new InteractiveRunCommandModel(_interactiveRunModel.ParameterModel,
                    commandIdentifier,
                    command.CommandType,
                    _interactiveRunModel.CurrentCycleAssayStep.ChannelSelections.Select(
                        c =>
                            new ChannelSelection(c.ChannelNumber, c.IsChannelUsed)),
                    flowPathModel,
                    _interactiveRunModel);

                // Each command gets its own provider, built from the run model.
                var flowPathProvider = CreateFlowPathProvider(_interactiveRunModel);

                var interactiveRunCommandViewModel = _interactiveRunCommandViewModelFactory
                    .CreateInteractiveRunCommand(
                        command.CommandType,
                        interactiveRunCommandModel,
                        flowPathProvider,
                        this,
                        this,
                        isCreateCommandAsReadOnly);

                _commandsContainer.AddCommand(interactiveRunCommandViewModel);
            }
        }

        /// <summary>
        /// The run model creates the command first, and its returned model backs a new editable
        /// view model. That view model is then added to the displayed container, selected and shown
        /// in the flow path view.
        /// </summary>
        private void AddNewCommand(CommandType commandType)
        {
            InteractiveRunCommandModel interactiveRunCommandModel =
                _interactiveRunModel.AddCommand(commandType);

            FlowPathProvider flowPathProvider = CreateFlowPathProvider(_interactiveRunModel);

            IInteractiveRunCommand interactiveRunCommand =
                _interactiveRunCommandViewModelFactory.CreateInteractiveRunCommand(commandType,
                    interactiveRunCommandModel,
                    flowPathProvider,
                    this,
                    this,
                    false);

            _commandsContainer.AddCommand(interactiveRunCommand);

            interactiveRunCommand.TieCommand.IsSelected = true;

            // Eject tray commands are marked ready to start right after creation instead of
            // waiting for the user to do it.
            if (commandType == CommandType.EjectTray)
            {
                interactiveRunCommand.CommandForm.SetReadyToStart();
            }

            FlowPathViewModel.SetSelectedCommand(interactiveRunCommand.TieCommand);
            // Add-command availability is set from IsMaxNoOfCommands after every add, copy or
            // removal, so it follows the model's command count.
            FlowPathViewModel.IsAddCommandEnabled = _interactiveRunModel.IsMaxNoOfCommands();
        }

        /// <summary>
        /// Shows or hides the copy action on every displayed tile.
        /// </summary>
        private void IsCopyVisibleOnCommands(bool value)
        {
            foreach (IInteractiveRunCommand command in _commandsContainer.Commands)
            {
                command.TieCommand.IsCopyAvailable = value;
            }
        }

        /// <summary>
        /// Builds a provider from the instrument's flow cells per channel and flow paths, then
        /// narrows it to the flow cells the method uses via
        /// MethodViewModel.CreateCurrentFlowPathProvider.
        /// </summary>
        private static FlowPathProvider CreateFlowPathProvider(InteractiveRunModel interactiveRunModel)
        {
            InstrumentFlowSystemCapabilities
                instrumentFlowSystemCapabilities =
                    interactiveRunModel.InstrumentCapabilities.FlowSystemCapabilities;

            var flowPathProvider =
                new FlowPathProvider(instrumentFlowSystemCapabilities.NumberOfFlowCellsPerChannel,
                    instrumentFlowSystemCapabilities.FlowPaths, true);

            var currentFlowPathProvider =
                MethodViewModel.CreateCurrentFlowPathProvider(flowPathProvider,
                    interactiveRunModel.Method.UseFlowCells);

            return currentFlowPathProvider;
        }

        #region IFlowPathViewModelCallback

        public void CycleChanged(Interfaces.CycleSelector.CycleChangedType cycleChangedType)
        {
            UpdateAtCycleChanged(cycleChangedType);
        }

        public bool IsFlowCellInUse(int flowCellNumber)
        {
            return _interactiveRunModel.IsFlowCellUsed(flowCellNumber);
        }

        public bool IsFlowCellRef(int flowCellNumber)
        {
            return _interactiveRunModel.IsFlowCellRef(flowCellNumber);
        }

        /// <summary>
        /// The model performs the reorder. Tile names are refreshed even when the model reports no
        /// move, and the model's result goes back to the view.
        /// </summary>
        public bool CommandMoved(int fromIndex, int toIndex)
        {
            bool isMoved = _interactiveRunModel.MoveCommand(fromIndex, toIndex);
            _commandsContainer.RefreshTieCommandNames();
            return isMoved;
        }

        #endregion

        #region ICommandSelectionCallback

        /// <summary>
        /// Selection changes from the synchronizer arrive here and go through CommandSelected.
        /// </summary>
        public void CommandSelectedChanged(IInteractiveRunCommand command)
        {
            CommandSelected(command.CommandForm);
        }

        public void CommandSelected(IInteractiveRunCommandForm sender)
        {
            _callback.SelectedCommandViewModel = sender;
        }

        /// <summary>
        /// Reads the selected command's id before clearing the selection, because the id is needed
        /// to find its tile. Only the displayed container is searched, so a command missing from it
        /// just clears the selection.
        /// </summary>
        public void CloseSettings()
        {
            if (_callback.SelectedCommandViewModel != null)
            {
                Guid commandId = _callback.SelectedCommandViewModel.BaseCommandId;
                _callback.SelectedCommandViewModel = null;
                IInteractiveRunCommand command =
                    _commandsContainer.Commands.FirstOrDefault(
                        c => c.CommandForm.BaseCommandId == commandId);

                if (command != null)
                {
                    command.TieCommand.IsSelected = false;
                }
            }
        }

        #endregion

        #region IInteractiveRunCommandViewModelCallback

        /// <summary>
        /// Uses the currently selected command, so SelectedCommandViewModel must be non-null here
        /// or the read throws. After marking the command ready, the settings are closed.
        /// </summary>
        public void SetReadyToStart()
        {
            Guid commandId = _callback.SelectedCommandViewModel.BaseCommandId;
            _interactiveRunModel.SetCommandReadyToStart(commandId);

            CloseSettings();
        }

        /// <summary>
        /// Also acts on the currently selected command and needs a non-null selection.
        /// </summary>
        public void SetEdit()
        {
            Guid commandId = _callback.SelectedCommandViewModel.BaseCommandId;
            _interactiveRunModel.SetCommandEdit(commandId);
        }

        /// <summary>
        /// Once the run is ending, no commands or cycles can be added and copy is hidden on every
        /// tile. The enabled flag is still taken from the model, so it can be recomputed later.
        /// </summary>
        public void SetEndingRunState()
        {
            FlowPathViewModel.IsAddCommandVisible = false;
            IsCopyVisibleOnCommands(false);
            IsAddCycleEnabled = _interactiveRunModel.IsNewCycleAllowed();
            IsAddCycleAvailable = false;
        }

        /// <summary>
        /// Aborting applies the ending state first, then drops every command that has not started.
        /// </summary>
        public void SetAbortingRunState()
        {
            SetEndingRunState();
            DiscardPendingCommands();
        }

        /// <summary>
        /// Each not-started command is removed through the BaseCommand overload, which searches
        /// both containers.
        /// </summary>
        private void DiscardPendingCommands()
        {
            IEnumerable<BaseCommand> notStartedCommands = _interactiveRunModel.NotStartedCommands();
            foreach (BaseCommand notStartedCommand in notStartedCommands)
            {
                RemoveCommand(notStartedCommand);
            }
        }

        #endregion

        public void FlowPathChanged(object sender)
        {
        }

        #region Queue operations

        /// <summary>
        /// Searches the background container first, then the displayed one, by base command id;
        /// returns null if neither holds the command.
        /// </summary>
        private IInteractiveRunCommand GetCommandFromRunningCycle(Guid commandId)
        {
            return _runningCycleInBackgroundCommandsContainer.Commands.FirstOrDefault
                (c => c.CommandForm.BaseCommandId == commandId) ??
                   _commandsContainer.Commands.FirstOrDefault
                       (c => c.CommandForm.BaseCommandId == commandId);
        }

        /// <summary>
        /// Used for commands known only by their model, such as those discarded on abort;
        /// add-command availability is refreshed after each removal.
        /// </summary>
        private void RemoveCommand(BaseCommand command)
        {
            IInteractiveRunCommand interactiveRunCommand =
                GetCommandFromRunningCycle(command.UniqueId);
            RemoveCommand(interactiveRunCommand);
            FlowPathViewModel.IsAddCommandEnabled = _interactiveRunModel.IsMaxNoOfCommands();
        }

        /// <summary>
        /// Called from a tile's remove action: finds the view model by the tile's index in the
        /// displayed container, removes it, then tells the owner.
        /// </summary>
        public void RemoveCommand(ITieCommand tieCommand)
        {
            IInteractiveRunCommand interactiveRunCommand =
                _commandsContainer.Commands[_commandsContainer.IndexOfCommand(tieCommand)];

            RemoveCommand(interactiveRunCommand);
            FlowPathViewModel.IsAddCommandEnabled = _interactiveRunModel.IsMaxNoOfCommands();

            _callback.CommandRemoved();
        }

        /// <summary>
        /// The view model leaves the running cycle's container only if the run model accepts the
        /// removal, and the remaining tile names are then refreshed. The selection is cleared
        /// whenever the removed form is the selected one, even if the model refused the removal.
        /// </summary>
        private void RemoveCommand(IInteractiveRunCommand interactiveRunCommand)
        {
            if (_interactiveRunModel.RemoveCommand(interactiveRunCommand.CommandForm.BaseCommandId))
            {
                CommandsContainerOfRunningCycle.RemoveCommand(interactiveRunCommand);

                foreach (TieCommand tieCommand in CommandsContainerOfRunningCycle.TieCommands)
                {
                    tieCommand.Command.RefreshCommandName();
                }
            }

            if (interactiveRunCommand.CommandForm == _callback.SelectedCommandViewModel)
            {
                _callback.SelectedCommandViewModel = null;
            }

            IsAddCycleEnabled = _interactiveRunModel.IsNewCycleAllowed();
            FlowPathViewModel.IsAddCommandEnabled = _interactiveRunModel.IsMaxNoOfCommands();
        }

        /// <summary>
        /// The model copies the command and appends the copy, and the copy's type is read back from
        /// the model. The new view model is created editable, added, selected and revalidated, so
        /// its validation state shows at once.
        /// </summary>
        public void CopyCommand(ITieCommand tieCopyCommand)
        {
            int commandIndex = _commandsContainer.IndexOfCommand(tieCopyCommand);
            IInteractiveRunCommand interactiveRunCommand = _commandsContainer[commandIndex];

            InteractiveRunCommandModel copyCommandModel =
                _interactiveRunModel.CopyAndAddCommand(
                    interactiveRunCommand.CommandForm.BaseCommandId);

            var commandType = _interactiveRunModel.GetCommandType(copyCommandModel.CommandIdentifier.Command);

            var flowPathProvider = CreateFlowPathProvider(_interactiveRunModel);

            IInteractiveRunCommand copyInteractiveRunCommand =
                _interactiveRunCommandViewModelFactory.CreateInteractiveRunCommand(commandType,
                    copyCommandModel,
                    flowPathProvider,
                    this,
                    this,
                    false);

            _commandsContainer.AddCommand(copyInteractiveRunCommand);

            copyInteractiveRunCommand.TieCommand.IsSelected = true;
            copyCommandModel.ValidationRouter.Revalidate();

            // Copied eject tray commands become ready at once, the same as newly added ones.
            if (commandType == CommandType.EjectTray)
            {
                copyInteractiveRunCommand.CommandForm.SetReadyToStart();
            }

            IsAddCycleEnabled = _interactiveRunModel.IsNewCycleAllowed();
            FlowPathViewModel.SetSelectedCommand(copyInteractiveRunCommand.TieCommand);
        }

        /// <summary>
        /// Adding commands and cycles is switched off before the model starts the new cycle;
        /// UpdateAtCycleChanged or a queue state change recomputes these flags later.
        /// </summary>
        private void NewCycle()
        {
            CloseSettings();
            FlowPathViewModel.IsAddCommandEnabled = false;
            IsAddCycleEnabled = false;

            _interactiveRunModel.StartNewCycle();
        }

        /// <summary>
        /// Same order as NewCycle, but the model starts a cycle that copies the current one.
        /// </summary>
        private void CopyCycle()
        {
            CloseSettings();
            FlowPathViewModel.IsAddCommandEnabled = false;
            IsAddCycleEnabled = false;

            _interactiveRunModel.StartNewCopyCycle();
        }

        /// <summary>
        /// Every queue state change refreshes add-cycle availability, then finds the command in
        /// whichever container holds it and applies the new state to its tile.
        /// </summary>
        private void QueueStateChanged(Guid commandId, CommandQueueState newState)
        {
            IsAddCycleEnabled = _interactiveRunModel.IsNewCycleAllowed();
            IInteractiveRunCommand command = GetCommandFromRunningCycle(commandId);
            SetCommandState(command, newState.CurrentState);
        }

        private void SetCommandState(IInteractiveRunCommand command, CommandState newState)
        {
            // Null commands and forms that are not InteractiveRunCommandViewModel are ignored, so
            // unknown ids from the queue have no effect.
            if (!(command?.CommandForm is InteractiveRunCommandViewModel interactiveRunCommand))
            {
                return;
            }

            switch (newState)
            {
                // Returning to not-ready puts the form back into edit mode, selects its tile and
                // allows moving it.
                case CommandState.NotReadyToRun:
                    interactiveRunCommand.SetPropertiedForEditMode();
                    command.TieCommand.IsSelected = true;
                    command.TieCommand.IsMovable = true;
                    break;
                case CommandState.ReadyToRun:
                    command.TieCommand.IsMovable = true;
                    break;
                // A running command can no longer be removed or moved, and its tile shows the
                // state name and the started flag.
                case CommandState.Running:
                    command.TieCommand.IsRemoveAvailable = false;
                    command.TieCommand.IsMovable = false;
                    interactiveRunCommand.SetCommandStarted();
                    command.TieCommand.State = newState.ToString();
                    command.TieCommand.IsStarted = true;
                    break;
                case CommandState.Completed:
                    // Completion stops the progress timer and sets the tile to 100, which
                    // ProgressCycle never writes itself.
                    StopProgressTimer();
                    command.TieCommand.State = newState.ToString();
                    command.TieCommand.IsMovable = false;
                    command.TieCommand.Progress = 100;
                    break;
                // CycleTooLong leaves the tile unchanged; any other value throws.
                case CommandState.CycleTooLong:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Starts the progress display only for commands found in either container.
        /// </summary>
        private void QueueCommandStarted(Guid commandId, TimeSpan estimatedRunTime)
        {
            IInteractiveRunCommand command = GetCommandFromRunningCycle(commandId);

            if (command == null)
            {
                return;
            }

            StartProgressTimer(command, estimatedRunTime);
        }

        /// <summary>
        /// Pausing stops both timer and stopwatch so paused time adds no progress. On resume the
        /// stopwatch starts before the timer, so the first tick reads a running clock.
        /// </summary>
        private void QueueCommandPaused(bool isPaused)
        {
            if (isPaused)
            {
                _progressTimer?.Stop();
                _commandRunningTime.Stop();
            }
            else
            {
                _commandRunningTime.Start();
                _progressTimer?.Start();
            }
        }

        /// <summary>
        /// Progress is elapsed seconds divided by estimated seconds, times 100. Example: with an
        /// estimate of 120 s, 60 s elapsed gives 50. At 114 s the value is 95, which is not below
        /// 95, so the tile keeps an earlier value until Completed sets 100. System.Timers.Timer
        /// raises Elapsed on a thread pool thread unless a SynchronizingObject is set.
        /// </summary>
        private void ProgressCycle(object sender, ElapsedEventArgs e)
        {
            double progressLevel = 0;
            if (_estimatedRunningTime > 0)
            {
                progressLevel = _commandRunningTime.Elapsed.TotalSeconds / _estimatedRunningTime *
                                100;
            }

            if (progressLevel < 95)
            {
                _runningCommand.TieCommand.Progress = progressLevel;
            }
        }

        /// <summary>
        /// Safe to call repeatedly: it does nothing once the timer is null.
        /// </summary>
        private void StopProgressTimer()
        {
            if (_progressTimer != null)
            {
                _progressTimer.Stop();
                _progressTimer.Dispose();
                _progressTimer = null;
            }
        }

        /// <summary>
        /// Replaces any earlier timer, resets the stopwatch and ticks every 1000 ms until stopped.
        /// </summary>
        private void StartProgressTimer(IInteractiveRunCommand command, TimeSpan estimatedRunTime)
        {
            StopProgressTimer();

            _runningCommand = command;
            _commandRunningTime.Restart();
            _estimatedRunningTime = estimatedRunTime.TotalSeconds;
            _progressTimer = new System.Timers.Timer(1000);
            _progressTimer.Elapsed += ProgressCycle;
            _progressTimer.AutoReset = true;
            _progressTimer.Enabled = true;
        }

        /// <summary>
        /// Listeners are registered only for writable runs, since a read-only run has no queue
        /// activity to show.
        /// </summary>
        private void AddQueueStateChangedListener()
        {
            if (!_interactiveRunModel.IsReadOnly)
            {
                _interactiveRunModel.AddQueueStateChangedListener(QueueStateChanged);
                _interactiveRunModel.AddCommandStartedListener(QueueCommandStarted);
                _interactiveRunModel.AddPauseStateChangedListener(QueueCommandPaused);
            }
        }

        /// <summary>
        /// Mirrors AddQueueStateChangedListener, using the same read-only check.
        /// </summary>
        private void RemoveQueueStateChangedListener()
        {
            if (!_interactiveRunModel.IsReadOnly)
            {
                _interactiveRunModel.RemoveQueueStateChangedListener(QueueStateChanged);
                _interactiveRunModel.RemoveCommandStartedListener(QueueCommandStarted);
                _interactiveRunModel.RemovePauseStateChangedListener(QueueCommandPaused);
            }
        }

        #endregion

        /// <summary>
        /// Unregisters the run model listeners so the model no longer calls into this instance.
        /// </summary>
        public void Dispose()
        {
            RemoveQueueStateChangedListener();
        }
    }
}
