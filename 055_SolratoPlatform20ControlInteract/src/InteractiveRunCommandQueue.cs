/*
 * Keeps the commands of the current cycle of an interactive run in run order, with a run cursor
 * (_nextPositionToRun) that splits items already booked from those still pending. A consumer
 * awaits WaitForNextReadyItemAndBookAsync, which sleeps on a manual-reset handle until some edit
 * or state change signals it. It then books the item at the cursor (ReadyToRun to Running) or
 * returns an end-of-cycle, end-of-run or cycle-too-long marker. Add, copy, move and remove keep
 * Items, Lookup, the step's cycle template, the cycle data rows, the positioner and the parameter
 * model aligned, then call SignalReadyToRunIfApplicable. StartNewCycle or StartNewCopyCycle must
 * run before any command is added, because they set Step and Positioner. Item state changes come
 * back through the nested callback interface and are raised as events on the dispatcher captured
 * at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.InteractiveRunBusiness.Positioning;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;

namespace Solrato.Platform20.Control.InteractiveRunBusiness
{
    /// <summary>
    /// Implements its own private callback interface so that each CommandQueueItem can report its
    /// state changes back to the queue that owns it.
    /// </summary>
    public sealed class InteractiveRunCommandQueue : InteractiveRunCommandQueue.ICommandQueueItemCallback
    {
        /// <summary>
        /// Maps a data collection rate to the longest a cycle may run. In each entry the rate times
        /// the hours is 72, so 10 maps to 7.2 hours.
        /// </summary>
        private static Dictionary<int, TimeSpan> HzToMaxCycleTimeMap { get; } = new Dictionary<int, TimeSpan>
            { { 1, TimeSpan.FromHours(72) },
                    { 10, TimeSpan.FromHours(7.2) },
                    { 40, TimeSpan.FromHours(1.8) } };

        private readonly InteractiveRunCommandFactory _interactiveRunCommandFactory;
        private readonly MultiNeedle _needles;

        /// <summary>
        /// Only method, parameterModel and positioningHandler are null-checked. The factory and the
        /// needles are stored as given.
        /// </summary>
        public InteractiveRunCommandQueue(Method method, IFullParameterModel parameterModel, IPositioningHandler positioningHandler, InteractiveRunCommandFactory interactiveRunCommandFactory, MultiNeedle needles)
        {
            _interactiveRunCommandFactory = interactiveRunCommandFactory;
            _needles = needles;
            Method = method ?? throw new ArgumentNullException(nameof(method));
            ParameterModel = parameterModel ?? throw new ArgumentNullException(nameof(parameterModel));
            PositioningHandler = positioningHandler ?? throw new ArgumentNullException(nameof(positioningHandler));
            // Captures the dispatcher of the constructing thread, and every event below is posted
            // to it, so handlers run on that thread.
            UiDispatcher = Dispatcher.CurrentDispatcher;
            // Gives RemainingCycleTime a defined start before the first cycle.
            // MarkNewCycleStartTime resets it for each cycle.
            CurrentCycleStartTime = DateTimeOffset.UtcNow;
        }

        public event QueueStateChangedEventHandler QueueStateChanged;

        public event CommandStartedEventHandler CommandStarted;

        public event PauseStateChangedEventHandler PauseStateChanged;

        /// <summary>
        /// A DataCollectionRate that is not 1, 10 or 40 makes this indexer throw
        /// KeyNotFoundException whenever the remaining cycle time is read.
        /// </summary>
        private TimeSpan MaxCycleLength => HzToMaxCycleTimeMap[Method.DataCollectionRate];

        /// <summary>
        /// Order is run order, and it must match Step.CycleTemplate.CommandList index for index.
        /// Entries below _nextPositionToRun have already been booked.
        /// </summary>
        private List<CommandQueueItem> Items { get; } = new List<CommandQueueItem>();

        /// <summary>
        /// Finds queue items by command UniqueId. Dictionary.Add throws if the same id is queued
        /// twice.
        /// </summary>
        private Dictionary<Guid, CommandQueueItem> Lookup { get; } = new Dictionary<Guid, CommandQueueItem>();

        /// <summary>
        /// Monitor locks are re-entrant, so the helper methods that lock again while a caller
        /// already holds Lock do not deadlock.
        /// </summary>
        private object Lock { get; } = new object();

        /// <summary>
        /// Starts unset. Once set it stays set until the waiting loop resets it, so a signal is not
        /// lost if it arrives before the wait begins.
        /// </summary>
        private AwaitableEventWaitHandle WaitHandle { get; } = AwaitableEventWaitHandle.CreateManualReset(false);

        private Method Method { get; }

        public AssayStep Step { get; private set; }

        private IFullParameterModel ParameterModel { get; }

        public IInteractiveRunPositioner Positioner { get; private set; }

        private IPositioningHandler PositioningHandler { get; }

        private Dispatcher UiDispatcher { get; }

        private DateTimeOffset CurrentCycleStartTime { get; set; }

        private TimeSpan RemainingCycleTime
        {
            get
            {
                var now = DateTimeOffset.UtcNow;
                // Once the limit has passed this returns zero, so the next wait times out at once
                // instead of taking a negative timeout.
                if (now >= CurrentCycleStartTime + MaxCycleLength)
                {
                    return TimeSpan.Zero;
                }
                // For example, with a 7.2 hour limit and a cycle started 5 hours ago, 2.2 hours
                // remain.
                return CurrentCycleStartTime + MaxCycleLength - now;
            }
        }

        /// <summary>
        /// Only ever sets the handle, never resets it. It wakes the waiter when the item at the
        /// cursor is ReadyToRun, or when nothing is pending and the end of the cycle or run has
        /// been requested.
        /// </summary>
        private void SignalReadyToRunIfApplicable()
        {
            lock (Lock)
            {
                if (HasNotYetStartedCommands())
                {
                    CommandQueueItem nextCommand = GetNextQueueItemToRun();

                    if (nextCommand.QueueState.CurrentState == CommandState.ReadyToRun)
                    {
                        WaitHandle.Set();
                    }
                }
                else if (_waitingForCycleCompletion || _waitingForRunCompletion)
                {
                    WaitHandle.Set();
                }
            }
        }

        private CommandQueueItem GetNextQueueItemToRun()
        {
            lock (Lock)
            {
                // Returns null once the cursor has passed the last item.
                return HasNotYetStartedCommands() ? Items[_nextPositionToRun] : null;
            }
        }

        private bool HasNotYetStartedCommands()
        {
            lock (Lock)
            {
                return _nextPositionToRun < Items.Count;
            }
        }

        public IEnumerable<BaseCommand> GetNotYetStartedCommands()
        {
            lock (Lock)
            {
                // GetRange makes a shallow copy of the pending slice, so the deferred Select can
                // be enumerated after the lock is released without seeing later list changes.
                return Items.GetRange(_nextPositionToRun, Items.Count - _nextPositionToRun)
                    .Select(i => i.Command);
            }
        }

        public bool AnyCommandInState(CommandState commandState)
        {
            lock (Lock)
            {
                return Items.Any(x => x.QueueState.CurrentState == commandState);
            }
        }

        /// <summary>
        /// An index outside 0..count-1, or before the run cursor, appends the command, and the
        /// index is rewritten to the last slot. The template and the Items list must stay at the
        /// same positions, because
        /// TryMoveCommand and the run cursor both index them.
        /// </summary>
        public BaseCommand AddCommand(CommandType type, int index = -1)
        {
            lock (Lock)
            {
                // The new command is first appended at the end of the template. It is only moved
                // to the requested index further down.
                var cmd = _interactiveRunCommandFactory.CreateCommand(new CommandCreationParameters(Method, Step, type, -1, null));
                Step.CycleTemplate.AddCommandAtPosition(cmd, Step.CycleTemplate.CommandList.Count, true);

                // Every cycle instance already in the step gets a data entry for the new command,
                // not just the current one.
                foreach (CycleInstance cycleInstances in Step.CycleRunCollection.CycleInstanceList)
                {
                    cycleInstances.CycleDataRow.AddCommand(cmd, Step.ChannelSelections);
                }

                // Eject-tray commands get no default position. Every other type is placed at the
                // positioner's default position right away.
                if (type != CommandType.EjectTray)
                {
                    var defaultPosition = Positioner.GetDefaultPosition(cmd.UniqueId);
                    Positioner.Reposition(cmd.UniqueId, defaultPosition);
                }

                ParameterModel.AddCommand(Step.TransientUniqueId, cmd.UniqueId);

                int count = Step.CycleTemplate.CommandList.Count;

                // Worked case: the count is 5 after the append and the cursor is 2. Index 3 moves
                // the template entry from 4 to 3 and the item is inserted at Items[3]. Index 1 or
                // -1 becomes 4, so the command stays last.
                if (index >= _nextPositionToRun && index < count)
                {
                    Step.MoveCommand(count - 1, index, true);
                }
                else
                {
                    index = count - 1;
                }

                // The new item starts as NotReadyToRun, so on its own it never sets the handle.
                // The signal below matters only when the insertion changes which item sits at the
                // cursor.
                var newItem = new CommandQueueItem(cmd, this);
                Items.Insert(index, newItem);
                Lookup.Add(cmd.UniqueId, newItem);

                SignalReadyToRunIfApplicable();
                return cmd;
            }
        }

        /// <summary>
        /// Unlike the other overload, this one takes no lock, leaves the template alone, always
        /// appends and does not signal. StartNewCopyCycle calls it while holding Lock, for commands
        /// already in the template.
        /// </summary>
        public void AddCommand(BaseCommand command)
        {
            ParameterModel.AddCommand(Step.TransientUniqueId, command.UniqueId);

            var newItem = new CommandQueueItem(command, this);
            Items.Add(newItem);
            Lookup.Add(command.UniqueId, newItem);
        }

        public BaseCommand CopyAndAddCommand(Guid commandId)
        {
            lock (Lock)
            {
                // Throws InvalidOperationException if the id is not in the template.
                var copyFromCommand = Step.CycleTemplate.CommandList.First(c => c.UniqueId == commandId);
                var copyOfCommand = copyFromCommand.Clone();
                copyOfCommand.NameIdentifier = 0;

                var count = Step.CycleTemplate.CommandList.Count;
                // The copy is appended through the step, and the channel lookups below search the
                // first cycle instance for the copy's id. If no entry for the copy turns up there,
                // toChannels is null and both channel copying and repositioning are skipped.
                Step.AddCommandAtPosition(copyOfCommand, count, true);

                // get original command channels with position
                var fromChannels = Step.CycleRunCollection.FirstOrDefault()?.CycleDataRow.CommandCycleDataList
                    .Where(x => x.Command.UniqueId == copyFromCommand.UniqueId)
                    .Select(y => y.PositionRows.FirstOrDefault()?.Channels)
                    .FirstOrDefault();

                // get new command channels with position
                var toChannels = Step.CycleRunCollection.FirstOrDefault()?.CycleDataRow.CommandCycleDataList
                    .Where(x => x.Command.UniqueId == copyOfCommand.UniqueId)
                    .Select(y => y.PositionRows.FirstOrDefault()?.Channels)
                    .FirstOrDefault();

                // copy channel settings from original command to new command
                if (fromChannels != null && toChannels != null)
                {
                    foreach (var fromChannel in fromChannels)
                    {
                        // Channels are matched by ChannelNumber. First throws if the copy lacks a
                        // channel number that the original has.
                        var toChannel = toChannels.First(x => x.ChannelNumber == fromChannel.ChannelNumber);

                        toChannel.SolutionName = fromChannel.SolutionName;
                        toChannel.Concentration = fromChannel.Concentration;
                        toChannel.MolecularWeight = fromChannel.MolecularWeight;
                        toChannel.SolutionPosition = fromChannel.SolutionPosition;
                        toChannel.Dilution = fromChannel.Dilution;
                    }
                }

                // reposition the tube to new command
                if (toChannels != null)
                {
                    // The copy is repositioned to the solution position of its first channel,
                    // which was just taken from the original.
                    Positioner.Reposition(copyOfCommand.UniqueId, toChannels[0].SolutionPosition);
                }

                // update parameters
                ParameterModel.AddCommand(Step.TransientUniqueId, copyOfCommand.UniqueId);

                var newItem = new CommandQueueItem(copyOfCommand, this);
                // count was read before the copy was added, so it is the copy's template index.
                // The copy is always queued last.
                Items.Insert(count, newItem);
                Lookup.Add(copyOfCommand.UniqueId, newItem);

                SignalReadyToRunIfApplicable();
                return copyOfCommand;
            }
        }

        public CommandType GetCommandType(Guid commandIdentifier)
        {
            // Reads the template, not the queue, and throws if the id is absent.
            return Step.CycleTemplate.CommandList.First(c => c.UniqueId == commandIdentifier).CommandType;
        }

        public bool TryMoveCommand(int from, int to)
        {
            lock (Lock)
            {
                // Both indices must lie at or after the cursor, so already booked commands can
                // never be reordered.
                if (from < _nextPositionToRun || to < _nextPositionToRun)
                {
                    return false;
                }

                // The template is moved first and Items is then moved with the same indices, which
                // keeps the two lists aligned. For example, from 2 to 4 turns A,B,C,D,E into
                // A,B,D,E,C.
                Step.MoveCommand(from, to, true);

                var item = Items.ElementAt(from);
                Items.Remove(item);
                Items.Insert(to, item);

                ParameterModel.Refresh();
                SignalReadyToRunIfApplicable();

                return true;
            }
        }

        public bool TryRemoveCommand(Guid id)
        {
            lock (Lock)
            {
                // An unknown id throws KeyNotFoundException here instead of returning false.
                var item = Lookup[id];
                var index = Items.IndexOf(item);
                if (index < 0)
                {
                    return false;
                }

                // Only NotReadyToRun and ReadyToRun items can be removed.
                switch (item.QueueState.CurrentState)
                {
                    case CommandState.Running:
                    case CommandState.Completed:
                        // don't pull the command out from under something actively working on it
                        return false;
                }

                Items.RemoveAt(index);
                Lookup.Remove(id);

                Step.RemoveCommand(item.Command, true);
                ParameterModel.RemoveCommand(Step.TransientUniqueId, item.Command.UniqueId);

                // Removing the item at the cursor can bring a ReadyToRun item up to the cursor, so
                // readiness is checked again.
                SignalReadyToRunIfApplicable();
                return true;
            }
        }

        public void MarkCycleAsComplete()
        {
            lock (Lock)
            {
                // The waiter returns the end-of-cycle marker only after every pending item has
                // been booked.
                _waitingForCycleCompletion = true;
                SignalReadyToRunIfApplicable();
            }
        }

        public void MarkAsEndRun()
        {
            lock (Lock)
            {
                // Like the cycle flag, this takes effect only when nothing is pending. If both
                // flags are set, the cycle flag wins in the waiting loop.
                _waitingForRunCompletion = true;
                SignalReadyToRunIfApplicable();
            }
        }

        /// <summary>
        /// Called only from the waiting loop under Lock. It resets the cursor and both flags but
        /// keeps Step and Positioner until the next cycle starts.
        /// </summary>
        private void ClearQueue()
        {
            _waitingForCycleCompletion = false;
            _waitingForRunCompletion = false;
            _nextPositionToRun = 0;
            Items.Clear();
            Lookup.Clear();
        }

        /// <summary>
        /// Does not clear the queue. Clearing happens when the waiter returns the end-of-cycle
        /// marker.
        /// </summary>
        public bool StartNewCycle(AssayStep newAssayStep)
        {
            lock (Lock)
            {
                Step = newAssayStep;
                ParameterModel.AddAssayStep(Step.TransientUniqueId);
                var cycleInstance = Step.AddCycleDataRow();
                ParameterModel.AddCycle(Step.TransientUniqueId, cycleInstance.InstanceId);
                // The positioner is built on the data row of the cycle instance just added, so the
                // placements made by AddCommand go there.
                Positioner = new InteractiveRunPositioner(PositioningHandler, cycleInstance.CycleDataRow, Method.Hotel, _needles);
                MarkNewCycleStartTime();
                SignalReadyToRunIfApplicable();
                return true;
            }
        }

        /// <summary>
        /// Refills the queue from the new step's template with the unlocked overload, so the items
        /// start as NotReadyToRun in template order.
        /// </summary>
        public bool StartNewCopyCycle(AssayStep newAssayStep)
        {
            lock (Lock)
            {
                Step = newAssayStep;
                ParameterModel.AddAssayStep(newAssayStep.TransientUniqueId);
                var cycleInstance = Step.AddCycleDataRow();
                ParameterModel.AddCycle(Step.TransientUniqueId, cycleInstance.InstanceId);
                // Unlike StartNewCycle, this positioner is built on the first cycle instance of
                // the step, not on the instance just added.
                Positioner = new InteractiveRunPositioner(PositioningHandler, newAssayStep.CycleRunCollection.First().CycleDataRow, Method.Hotel, _needles);
                foreach (var command in Step.CycleTemplate.CommandList)
                {
                    AddCommand(command);
                }
                MarkNewCycleStartTime();
                SignalReadyToRunIfApplicable();
                return true;
            }
        }

        private void MarkNewCycleStartTime()
        {
            CurrentCycleStartTime = DateTimeOffset.UtcNow;
        }

        public bool TryChangeCommandState(Guid id, CommandState from, CommandState to)
        {
            lock (Lock)
            {
                // Unknown ids throw. Readiness is checked again even when the transition is
                // refused.
                var changed = Lookup[id].TryChangeState(from, to);
                SignalReadyToRunIfApplicable();
                return changed;
            }
        }

        public CommandState this[Guid commandId]
        {
            get
            {
                lock (Lock)
                {
                    return Lookup[commandId].QueueState.CurrentState;
                }
            }
        }

        /// <summary>
        /// The item just before the cursor is the one booked most recently. For example, with the
        /// cursor at 3 this moves Items[2]. It returns false if nothing has been booked or that
        /// item is not Running.
        /// </summary>
        public bool MarkRunningCommandAsCompleted()
        {
            lock (Lock)
            {
                return Items.Count > 0 &&
                       _nextPositionToRun > 0 &&
                       Items[_nextPositionToRun - 1].TryChangeState(CommandState.Running,
                                                                    CommandState.Completed);
            }
        }

        public async Task<RunQueueItem> WaitForNextReadyItemAndBookAsync()
        {
            while (true)
            {
                // A zero remaining time makes this return at once with a timeout. No cancellation
                // token is used, so the loop ends only by returning.
                var signalResult = await WaitHandle.WaitAsync(RemainingCycleTime, CancellationToken.None);
                lock (Lock)
                {
                    var nextItem = GetNextQueueItemToRun();
                    if (nextItem is null)
                    {
                        // The handle is reset before deciding, so a later signal will wake the
                        // next wait again.
                        WaitHandle.Reset();
                        if (_waitingForCycleCompletion)
                        {
                            // The queue is emptied before the end-of-cycle marker is returned, so
                            // the next cycle starts from cursor 0.
                            ClearQueue();
                            return new EndCycleQueueItem();
                        }

                        if (_waitingForRunCompletion)
                        {
                            return new EndRunQueueItem();
                        }

                        // A timeout reports CycleTooLong only when nothing is pending and no end
                        // was requested. Otherwise the loop waits again.
                        if (signalResult == WaitResult.TimedOut)
                        {
                            RaiseQueueStateChanged(Guid.Empty, new CommandQueueState(CommandState.CycleTooLong));
                            return new CycleExceededMaxTimeQueueItem();
                        }

                        continue;
                    }

                    // The compare-and-set from ReadyToRun to Running is what books the item. If it
                    // fails, the item at the cursor is not ready yet.
                    if (nextItem.TryChangeState(CommandState.ReadyToRun, CommandState.Running))
                    {
                        // if this is a docking command and the following command is ready to run, set it back to not ready to run.
                        if (nextItem.Command.CommandType == CommandType.EjectTray &&
                            Items.Count > _nextPositionToRun + 1)
                        {
                            var nextBakingCommand = Items[_nextPositionToRun + 1];
                            if (nextBakingCommand.Command.CommandType != CommandType.EjectTray &&
                                nextBakingCommand.QueueState.CurrentState == CommandState.ReadyToRun)
                            {
                                nextBakingCommand.TryChangeState(CommandState.ReadyToRun, CommandState.NotReadyToRun);
                            }
                        }

                        // this MUST happen after TryChangeState, or the command will not be
                        // in the right state, and we'll miss an update until something else changes
                        Interlocked.Increment(ref _nextPositionToRun);

                        // The cursor now points at the following item, so readiness is checked
                        // again for it.
                        SignalReadyToRunIfApplicable();
                        return new RunQueueItem(nextItem.Command);
                    }

                    // The item at the cursor is still not ready and the cycle time has run out.
                    if (signalResult == WaitResult.TimedOut)
                    {
                        RaiseQueueStateChanged(Guid.Empty, new CommandQueueState(CommandState.CycleTooLong));
                        return new CycleExceededMaxTimeQueueItem();
                    }

                    // Clears a signal that did not lead to a booking, so the loop waits for the
                    // next change instead of spinning.
                    WaitHandle.Reset();
                }
            }
        }

        /// <summary>
        /// Run cursor into Items. It is written only while Lock is held.
        /// </summary>
        private volatile int _nextPositionToRun;
        private volatile bool _waitingForCycleCompletion;
        private volatile bool _waitingForRunCompletion;

        /// <summary>
        /// Called by queue items when a transition succeeds. It forwards the change to the
        /// QueueStateChanged event on the UI dispatcher.
        /// </summary>
        public void CommandQueueStateChanged(Guid commandId, CommandQueueState newState)
        {
            RaiseQueueStateChanged(commandId, newState);
        }

        public void QueuedCommandStarted(Guid commandId, TimeSpan estimatedRunTime)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation. BeginInvoke posts the call without waiting for
            // it.
            var handler = CommandStarted;
            if (handler != null)
            {
                UiDispatcher.BeginInvoke(handler, commandId, estimatedRunTime);
            }
        }

        public void QueuedCommandPauseStateChanged(bool isPaused)
        {
            var handler = PauseStateChanged;
            if (handler != null)
            {
                UiDispatcher.BeginInvoke(handler, isPaused);
            }
        }

        private void RaiseQueueStateChanged(Guid commandId, CommandQueueState newState)
        {
            var handler = QueueStateChanged;
            if (handler != null)
            {
                UiDispatcher.BeginInvoke(handler, commandId, newState);
            }
        }

        public bool IsStepRunning(AssayStep currentCycleAssayStep)
        {
            // Compares by reference equality with the current step.
            return currentCycleAssayStep == Step;
        }

        public bool IsNewCycleAllowed(AssayStep currentCycleAssayStep)
        {
            // Returns false for an empty queue, and also if any item is not yet Completed.
            return IsStepRunning(currentCycleAssayStep) && Items.All(x => x.QueueState.CurrentState == CommandState.Completed) && Items.Any();
        }

        /// <summary>
        /// Pairs a command with its queue state and reports only successful transitions to the
        /// owning queue.
        /// </summary>
        private sealed class CommandQueueItem
        {
            public CommandQueueItem(BaseCommand command, ICommandQueueItemCallback callback)
            {
                _callback = callback;
                Command = command ?? throw new ArgumentNullException(nameof(command));
                // Every item starts as NotReadyToRun and becomes bookable only after an outside
                // TryChangeCommandState call.
                QueueState = new CommandQueueState(CommandState.NotReadyToRun);
            }

            public CommandQueueState QueueState { get; }

            public BaseCommand Command { get; }

            public bool TryChangeState(CommandState from, CommandState to)
            {
                // The transition happens only if the current state equals from. When it is
                // refused, no callback is made.
                bool qsr = QueueState.TryChangeState(from, to);
                if (qsr)
                {
                    _callback.CommandQueueStateChanged(Command.UniqueId, QueueState);
                }
                return qsr;
            }

            private readonly ICommandQueueItemCallback _callback;
        }

        /// <summary>
        /// Private and nested, so only this queue can act as the callback for its items.
        /// </summary>
        private interface ICommandQueueItemCallback
        {
            // signal the parent that an item has changed state
            void CommandQueueStateChanged(Guid commandId, CommandQueueState newState);
        }
    }
}
