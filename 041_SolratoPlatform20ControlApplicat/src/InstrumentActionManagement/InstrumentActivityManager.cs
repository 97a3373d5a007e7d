/*
 * Keeps an ordered queue of instrument activities (method runs, tool and chip-change multi-step
 * activities, temperature settings and immobilization checkpoints), decides which queued item may
 * be handed to the instrument layer, and updates items as the instrument layer reports on them.
 * New items enter through the Add*ToQueue methods, which append to the list and call
 * SendListItemToInstrument. An item is started only when its predecessor is ready and it is itself
 * ReadyToBeSent. Removing an already-sent item, and any reorder, go through one outstanding
 * instant request whose RequestId is matched when the matching Handle* method is called. The
 * Handle* methods map reported activity states onto queue states, drop finished items and call
 * SendNextListItemToInstrument to release the next waiting item.
 */
namespace Solrato.Platform20.Control.ApplicationManagement.InstrumentActionManagement
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Common.Resources.Exceptions;
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
    using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
    using Solrato.Platform20.DAL.Entity.Models;

    /// <summary>
    /// Owns the queue list, the single outstanding instant request, the two "currently running"
    /// references and a method callback manager. The callback manager is disposed only through an
    /// explicit Dispose call. Several members read or change the list without taking the lock on
    /// it, so callers should expect the list and the item states to be shared with whatever thread
    /// delivers the Handle* calls.
    /// </summary>
    internal class InstrumentActivityManager : IDisposable
    {
        private readonly IControlSoftware _controlSoftware;
        private readonly ILogger _logger;

        /// <summary>
        /// Created in the constructor and owned by this instance. HandleInstrumentActivityStarted
        /// gives it the running item's method callback, ResetCurrentInstrumentActivity clears it,
        /// and Dispose(true) disposes it.
        /// </summary>
        private readonly InstrumentActivityMethodCallbackManager _currentlyRunningMethodManager;
        /// <summary>
        /// Every hand-off to the instrument layer goes through this starter: starting queued items,
        /// remove-on-request calls, clearing the list before a reorder, and the CheckAbort query
        /// used for running items.
        /// </summary>
        private readonly IInstrumentActivityStarter _instrumentActivityStarter;
        /// <summary>
        /// Used to show an exception dialog when sending an item to the instrument throws, and
        /// passed to KnownExceptionHandler for the duplicate-name case.
        /// </summary>
        private readonly IDialogService _dialogService;

        // All access to this collection should be threaded protected using the lock(_instrumentActivityQueuedList) pattern
        private readonly List<IInstrumentActivityQueuedRequest> _instrumentActivityQueuedList;

        // This should perhaps be merge with the _instrumentActivityQueuedList, but for now it is ok, since the instant kind of
        // instrument requests should only have a *max* of one instance at a time (due to the fact that the UI doesn't allow for
        // several in parallel.
        private InstrumentActivityInstantRequest _instrumentActivityInstantItem;

        // Keep track of the instrument activity that is currently sent to the instrument layer. This is needed for instrument activity
        // events that doesn't contain the actual instrument activity, i.e. pause and resume, where we need the currently running
        // instrument activity to be able to update the GUI.
        private IInstrumentActivityQueuedRequest _currentlyRunningQueuedInstrumentActivity;
        /// <summary>
        /// Set when a newly added tool or chip-change item lands at the head of the queue, and
        /// again by SendNextListItemToInstrument whenever the head item is a multi-step item.
        /// SetMultiStepActivityReadyAndRemove clears it when a multi-step item finishes, fails or
        /// is aborted.
        /// </summary>
        private IInstrumentActivityQueuedRequest _currentlyRunningMultiStepActivity;

        /// <summary>
        /// Guards Dispose(bool) so the callback manager is disposed at most once, even if Dispose
        /// is called repeatedly.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Stores the collaborators, builds the method callback manager from the callback events,
        /// log handler and control software, and starts with an empty queue. No instant request and
        /// no running item exist until the first Add or Handle call.
        /// </summary>
        public InstrumentActivityManager(IControlSoftware controlSoftware, ILogHandler logHandler,
            IInstrumentCallbackEvents instrumentCallbackEvents, IInstrumentActivityStarter instrumentActivityStarter,
            IDialogService dialogService)
        {
            // The logger is obtained for the runtime type, so a subclass logs under its own name.
            _logger = logHandler.GetLogger(GetType());
            _controlSoftware = controlSoftware;
            _instrumentActivityStarter = instrumentActivityStarter;
            _dialogService = dialogService;

            _currentlyRunningMethodManager = new InstrumentActivityMethodCallbackManager(instrumentCallbackEvents, logHandler, controlSoftware);
            _instrumentActivityQueuedList = new List<IInstrumentActivityQueuedRequest>();
        }

        /// <summary>
        /// Linear search by RequestId over the whole queue. Returns null when no queued item has
        /// that id, which is the normal case once a regular item has finished and been removed.
        /// </summary>
        public IInstrumentActivityQueuedRequest GetInstrumentActivityListItem(Guid requestId)
        {
            return _instrumentActivityQueuedList.FirstOrDefault(i => i.RequestId == requestId);
        }

        /// <summary>
        /// Matches the id and also requires the item to be an
        /// InstrumentActivityQueuedRequestMultiStep, so an id belonging to a single-step item
        /// yields null rather than a failed cast.
        /// </summary>
        public InstrumentActivityQueuedRequestMultiStep GetInstrumentActivityListItemMultiStep(Guid requestId)
        {
            return _instrumentActivityQueuedList.FirstOrDefault(i => (i.RequestId == requestId) && (i as InstrumentActivityQueuedRequestMultiStep != null)) as InstrumentActivityQueuedRequestMultiStep;
        }

        /// <summary>
        /// True as soon as one queued item reports itself ongoing.
        /// ValidateMoveInstrumentActivityToIndex uses it to forbid moving anything to index 0 while
        /// an activity runs. An empty queue returns false.
        /// </summary>
        public bool AnySingleStepOrMultiStepActivityOngoing()
        {
            return _instrumentActivityQueuedList.Any(a => a.IsInstrumentActivityOngoing());
        }

        /// <summary>
        /// Delegates to each item's own pending predicate; an empty queue gives false.
        /// </summary>
        public bool AnySingleStepOrMultiStepActivitiesPending()
        {
            return _instrumentActivityQueuedList.Any(a => a.IsInstrumentActivityPending());
        }

        /// <summary>
        /// Asks each item whether it was added but not yet confirmed; the meaning of "confirmed" is
        /// decided by the item types, not here.
        /// </summary>
        public bool AnySingleStepOrMultiStepActivitiesAddedButNotConfirmed()
        {
            return _instrumentActivityQueuedList.Any(a => a.AnySingleStepOrMultiStepActivitiesAddedButNotConfirmed());
        }

        /// <summary>
        /// Bounds-checked access: for a queue of 3 items, indices 0 to 2 return an item, while -1
        /// or 3 return null instead of throwing.
        /// </summary>
        public IInstrumentActivityQueuedRequest GetInstrumentActivityOnIndex(int index)
        {
            if (index >= 0 && index < _instrumentActivityQueuedList.Count)
            {
                return _instrumentActivityQueuedList[index];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns -1 both for a null argument and for an item that is not in the queue. Callers
        /// such as MoveInstrumentActivityToIndex treat any negative value as "cannot move".
        /// </summary>
        public int GetInstrumentActivityListIndex(IInstrumentActivityQueuedRequest activity)
        {
            var index = -1;
            if (activity != null)
            {
                index = _instrumentActivityQueuedList.IndexOf(activity);
            }

            return index;
        }

        /// <summary>
        /// Returns the live list field itself, not a snapshot. Anything a caller does to it changes
        /// the queue directly, and enumerating it can race with additions and removals made here.
        /// </summary>
        public List<IInstrumentActivityQueuedRequest> GetQueuedInstrumentActivityList()
        {
            return _instrumentActivityQueuedList;
        }

        /// <summary>
        /// At most one instant request is tracked at a time; a later remove or reorder request
        /// overwrites this field.
        /// </summary>
        public InstrumentActivityInstantRequest GetInstantInstrumentActivityItem()
        {
            return _instrumentActivityInstantItem;
        }

        /// <summary>
        /// Set by HandleInstrumentActivityStarted and cleared by ResetCurrentInstrumentActivity.
        /// Pause and resume updates rely on it because those events do not carry their own
        /// activity.
        /// </summary>
        public IInstrumentActivityQueuedRequest GetCurrentlyRunningInstrumentActivity()
        {
            return _currentlyRunningQueuedInstrumentActivity;
        }

        public IInstrumentActivityQueuedRequest GetCurrentlyRunningMultiStepActivity()
        {
            return _currentlyRunningMultiStepActivity;
        }

        //
        // Add an item to the instrument activity queue
        //
        public InstrumentActivityRequestResult AddMethodRunToQueue(MethodRunType methodRunType, string instrumentActivityName,
            bool readyToSendToInstrument, QueueRunMethodParameters methodRunParameters, bool isMethodSaved)
        {
            // Maps the caller's run type onto the queue's run type and wraps the run parameters in
            // a MethodRunQueueManager. That manager is later asked to start the activity and to
            // complete it after user input.
            var queueListItem = new InstrumentActivityQueuedRequest(
                instrumentActivityName,
                readyToSendToInstrument,
                MethodRunTypeOf(methodRunType),
                isMethodSaved,
                new MethodRunQueueManager(methodRunParameters, new RuntimeAndConsumptionMethodRunProvider()));

            // The item is appended and sent at once. It is taken off the queue again only if the
            // send reports an error; an item that merely has to wait for its predecessor stays
            // queued.
            var result = AddRequestToQueueAndProcess(queueListItem);
            return result;
        }

        public InstrumentActivityRequestResult AddToolToQueue(string instrumentActivityName, string toolId, IMultistepDriverCallback multiStepDriverCallback)
        {
            // Tool items are multi-step items whose first queue manager carries null parameters.
            // The actual run parameters arrive later through StartToolStepMethod, which swaps in a
            // new ToolDriverQueueManager.
            var queueListItem = new InstrumentActivityQueuedRequestMultiStep(
                instrumentActivityName,
                MultiStepActivityType.ToolDriver,
                toolId,
                RunTypeEnumeration.ToolDriver,
                new ToolDriverQueueManager(null, new RuntimeAndConsumptionToolDriverProvider()),
                multiStepDriverCallback);

            var result = AddRequestToQueueAndProcess(queueListItem);
            if (result.Result == InstrumentActivityRequestResult.ResultType.Success)
            {
                // The new item becomes the current multi-step activity only if it ended up at the
                // head of the queue. Otherwise SendNextListItemToInstrument picks it up once the
                // items ahead of it are gone.
                if (_instrumentActivityQueuedList.First().RequestId.Equals(queueListItem.RequestId))
                {
                    _currentlyRunningMultiStepActivity = queueListItem;
                }
            }

            return result;
        }

        public InstrumentActivityRequestResult AddChipChangeToQueue(string instrumentActivityName, IMultistepDriverCallback multiStepDriverCallback)
        {
            // Chip-change items carry no tool id and start with a ToolDriverQueueManager wrapped
            // in a ChangeChipQueueManager. The dock and undock steps later replace that manager
            // through StartChipChangeStepDock and StartChipChangeStepUnDock.
            var queueListItem = new InstrumentActivityQueuedRequestMultiStep(
                instrumentActivityName,
                MultiStepActivityType.ChangeChip,
                string.Empty,
                RunTypeEnumeration.ToolDriver,
                new ChangeChipQueueManager(new ToolDriverQueueManager(null, new RuntimeAndConsumptionChipChangeProvider())),
                multiStepDriverCallback);

            var result = AddRequestToQueueAndProcess(queueListItem);
            if (result.Result == InstrumentActivityRequestResult.ResultType.Success)
            {
                // Same head-of-queue rule as AddToolToQueue: only an item at index 0 is recorded
                // as the current multi-step activity.
                if (_instrumentActivityQueuedList.First().RequestId.Equals(queueListItem.RequestId))
                {
                    _currentlyRunningMultiStepActivity = queueListItem;
                }
            }

            return result;
        }

        /// <summary>
        /// Reuses an existing multi-step queue item for one tool step: the item is switched to a
        /// ToolDriver run, marked ReadyToBeSent and given a new queue manager built from the step
        /// parameters. It is then sent with the same predecessor rules as any other item.
        /// </summary>
        public InstrumentActivityRequestResult StartToolStepMethod(InstrumentActivityQueuedRequestMultiStep listItem,
            InstrumentActivityParametersMethodRun parameters)
        {
            var result = new InstrumentActivityRequestResult();
            if (listItem != null)
            {
                // The four properties are captured before they are overwritten, so that an error
                // result can restore the item to exactly the state it had before this step was
                // attempted.
                var listItemRunningTypeBackup = listItem.ActionType;
                var listItemPreviousStateBackup = listItem.State;
                var listItemQueueManagerBackup = listItem.QueueManager;
                var multiStepDriverCallBackUp = listItem.MultiStepDriverCallback;

                listItem.ActionType = RunTypeEnumeration.ToolDriver;
                // SendListItemToInstrument starts only items in ReadyToBeSent. Without this state
                // change the step would silently not be sent, and the result would still report
                // success.
                listItem.State = InstrumentActivityRequestState.ReadyToBeSent;

                listItem.QueueManager = new ToolDriverQueueManager(parameters, new RuntimeAndConsumptionToolDriverProvider());

                result = SendListItemToInstrument(listItem, result);

                // Only an Error result triggers the restore. A Success result covers both "sent"
                // and "waiting for the previous item", and in both cases the new step
                // configuration is kept.
                if (result.Result == InstrumentActivityRequestResult.ResultType.Error)
                {
                    listItem.ActionType = listItemRunningTypeBackup;
                    listItem.State = listItemPreviousStateBackup;
                    listItem.QueueManager = listItemQueueManagerBackup;
                    listItem.MultiStepDriverCallback = multiStepDriverCallBackUp;
                }

                // The interaction flags are refreshed in every outcome, because the state may have
                // changed to sent or been restored to its old value.
                UpdateListItemInteractionStatus(listItem);
            }
            else
            {
                // A null item yields an Error result with both texts set, and nothing is sent.
                result.Result = InstrumentActivityRequestResult.ResultType.Error;
                result.ErrorText = "Failed to add the run to the current tool.";
                result.ErrorTextDetailed = $"{nameof(InstrumentActivityManager)}.{nameof(StartToolStepMethod)}: Failed to find the selected multi-step item.";
            }

            return result;
        }

        /// <summary>
        /// Same pattern as StartToolStepMethod, but the item becomes a DockChip run. Its queue
        /// manager is a ChangeChipQueueManager wrapping a DockChipQueueManager built from the dock
        /// parameters.
        /// </summary>
        public InstrumentActivityRequestResult StartChipChangeStepDock(InstrumentActivityQueuedRequestMultiStep listItem,
            InstrumentActivityParametersDockChip chipDockParameters)
        {
            var result = new InstrumentActivityRequestResult();
            if (listItem != null)
            {
                var listItemRunningTypeBackup = listItem.ActionType;
                var listItemPreviousStateBackup = listItem.State;
                var listItemQueueManagerBackup = listItem.QueueManager;
                var multiStepDriverCallBackUp = listItem.MultiStepDriverCallback;

                listItem.ActionType = RunTypeEnumeration.DockChip;
                listItem.State = InstrumentActivityRequestState.ReadyToBeSent;

                listItem.QueueManager = new ChangeChipQueueManager(
                    new DockChipQueueManager(chipDockParameters, new RuntimeAndConsumptionChipChangeProvider()));

                result = SendListItemToInstrument(listItem, result);

                // On error, the action type, state, queue manager and callback are put back, so
                // the chip-change item stays in whatever step it was in before the dock attempt.
                if (result.Result == InstrumentActivityRequestResult.ResultType.Error)
                {
                    listItem.ActionType = listItemRunningTypeBackup;
                    listItem.State = listItemPreviousStateBackup;
                    listItem.QueueManager = listItemQueueManagerBackup;
                    listItem.MultiStepDriverCallback = multiStepDriverCallBackUp;
                }

                UpdateListItemInteractionStatus(listItem);
            }
            else
            {
                result.Result = InstrumentActivityRequestResult.ResultType.Error;
                result.ErrorText = "Failed to add the run to the current chip change step.";
                result.ErrorTextDetailed = $"{nameof(InstrumentActivityManager)}.{nameof(StartChipChangeStepDock)}: Failed to find the selected multi-step item.";
            }

            return result;
        }

        /// <summary>
        /// Undock step of a chip change: no parameters are needed, so the inner manager is built
        /// only from the runtime and consumption provider. The backup and restore rules match the
        /// dock step.
        /// </summary>
        public InstrumentActivityRequestResult StartChipChangeStepUnDock(InstrumentActivityQueuedRequestMultiStep listItem)
        {
            var result = new InstrumentActivityRequestResult();
            if (listItem != null)
            {
                var listItemRunningTypeBackup = listItem.ActionType;
                var listItemPreviousStateBackup = listItem.State;
                var listItemQueueManagerBackup = listItem.QueueManager;
                var multiStepDriverCallBackUp = listItem.MultiStepDriverCallback;

                listItem.ActionType = RunTypeEnumeration.UndockChip;
                listItem.State = InstrumentActivityRequestState.ReadyToBeSent;

                listItem.QueueManager = new ChangeChipQueueManager(new UnDockChipQueueManager(new RuntimeAndConsumptionChipChangeProvider()));
                result = SendListItemToInstrument(listItem, result);

                if (result.Result == InstrumentActivityRequestResult.ResultType.Error)
                {
                    listItem.ActionType = listItemRunningTypeBackup;
                    listItem.State = listItemPreviousStateBackup;
                    listItem.QueueManager = listItemQueueManagerBackup;
                    listItem.MultiStepDriverCallback = multiStepDriverCallBackUp;
                }

                UpdateListItemInteractionStatus(listItem);
            }
            else
            {
                result.Result = InstrumentActivityRequestResult.ResultType.Error;
                result.ErrorText = "Failed to add the run to the current chip change step.";
                result.ErrorTextDetailed = $"{nameof(InstrumentActivityManager)}.{nameof(StartChipChangeStepUnDock)}: Failed to find the selected multi-step item.";
            }

            return result;
        }

        /// <summary>
        /// Entry point for completing an item that waits for the user or is queue-blocked. All the
        /// work is done in UpdateInstrumentActivityInList.
        /// </summary>
        public InstrumentActivityRequestResult CompleteQueuedInstrumentActivity(Guid methodRequestId, object additionalParams)
        {
            return UpdateInstrumentActivityInList(methodRequestId, additionalParams);
        }

        //
        // Add items to the analysis temperature queue
        // 
        public InstrumentActivityRequestResult AddSetAnalysisTemperatureToQueue(bool readyToSendToInstrument,
            InstrumentActivityParametersSetTemperature setTemperatureParams)
        {
            // The flow cell temperature request is created with the saved flag set to true. Its
            // parameters travel in a SetAnalysisTemperatureQueueManager that starts the activity
            // when the queue reaches it.
            var queueListItem = new InstrumentActivityQueuedRequest(
                "Set flow cell temperature",
                readyToSendToInstrument,
                RunTypeEnumeration.SetAnalysisTemperature,
                true,
                new SetAnalysisTemperatureQueueManager(setTemperatureParams, new RuntimeAndConsumptionSetAnalysisTemperatureProvider()));

            var result = AddRequestToQueueAndProcess(queueListItem);
            return result;
        }

        //
        // Increase the immobilization number to be used in immobilization result
        // 
        public InstrumentActivityRequestResult AddImmobilizationCheckpointToQueue()
        {
            // The checkpoint item needs no parameters. HandleInstrumentListItemReady removes it
            // from the queue only once it reports ready.
            var queueListItem = new InstrumentActivityQueuedRequestImmobilizationCheckpoint(new ImmobilizationCheckpointQueueManager());

            var result = AddRequestToQueueAndProcess(queueListItem);
            return result;
        }

        //
        // Add items to the instrument temperature queue
        //
        public InstrumentActivityRequestResult AddSetTrayTemperatureToQueue(bool readyToSendToInstrument,
            InstrumentActivityParametersSetTemperature setTemperatureParams)
        {
            // Sample compartment temperature request. It is built like the flow cell request but
            // with the tray temperature run type and queue manager.
            var queueListItem = new InstrumentActivityQueuedRequest(
                "Set sample compartment temperature",
                readyToSendToInstrument,
                RunTypeEnumeration.SetTrayTemperature,
                true,
                new SetTrayTemperatureQueueManager(setTemperatureParams, new RuntimeAndConsumptionSetTrayTemperatureProvider()));

            var result = AddRequestToQueueAndProcess(queueListItem);
            return result;
        }

        /// <summary>
        /// Delegates to ProcessInstantRequestRemoveListItem. The result tells whether the item was
        /// dropped at once (ProcessImmediately set) or a removal request was sent to the instrument
        /// layer.
        /// </summary>
        public InstrumentActivityRequestResult RemoveInstrumentActivityFromList(IInstrumentActivityQueuedRequest listItemToRemove)
        {
            var result = ProcessInstantRequestRemoveListItem(listItemToRemove);
            return result;
        }

        /// <summary>
        /// Only validates and sends the clear-list request. The list itself is reordered later by
        /// HandleInstrumentActivityMoveToIndex.
        /// </summary>
        public InstrumentActivityRequestResult ReorderInstrumentActivityToIndex(IInstrumentActivityQueuedRequest listItemToMove, int newIndex)
        {
            var result = ProcessInstantRequestReorderInstrumentActivityToIndex(listItemToMove, newIndex);
            return result;
        }

        //
        // Map an MethodRunType request type to the corresponding RunTypeEnumeration run type
        //
        private static RunTypeEnumeration MethodRunTypeOf(MethodRunType methodRunType)
        {
            // Any request type not listed below, including values added to the enum later, maps to
            // NotDefined. Note that MethodRunType.Tool maps to ToolDriver.
            var runType = RunTypeEnumeration.NotDefined;
            switch (methodRunType)
            {
                case MethodRunType.Mdl:
                    runType = RunTypeEnumeration.Mdl;
                    break;
                case MethodRunType.Immobilization:
                    runType = RunTypeEnumeration.Immobilization;
                    break;
                case MethodRunType.MethodBuilder:
                    runType = RunTypeEnumeration.MethodBuilder;
                    break;
                case MethodRunType.Tool:
                    runType = RunTypeEnumeration.ToolDriver;
                    break;
                case MethodRunType.InteractiveRun:
                    runType = RunTypeEnumeration.InteractiveRun;
                    break;
            }

            return runType;
        }

        /// <summary>
        /// Removes duplicates but keeps each number at the position of its last occurrence. For
        /// example, [3, 5, 3, 7] gives [3] then [3, 5]; at the second 3 it removes 3 and appends
        /// it, giving [5, 3]; then [5, 3, 7]. Each step does a linear Contains and Remove, so the
        /// cost grows with the square of the input length.
        /// </summary>
        public static List<int> DistinctNumbersLate(IEnumerable<int> list)
        {
            var ret = new List<int>();
            foreach (var number in list)
            {
                if (ret.Contains(number))
                {
                    ret.Remove(number);
                    ret.Add(number);
                }
                else
                {
                    ret.Add(number);
                }
            }

            return ret;
        }

        /// <summary>
        /// Collects the tray positions claimed by every queued item except the one with
        /// excludingRequestId, so an item being edited does not collide with its own positions.
        /// Each item is asked for its positions at the control software's current method cycle
        /// number.
        /// </summary>
        public List<int> FindUsedTrayPositions(Guid excludingRequestId)
        {
            var retVal = new List<int>();

            // The list is locked while it is enumerated, so additions and removals made under the
            // same lock cannot change it during the loop.
            lock (_instrumentActivityQueuedList)
            {
                foreach (var instrumentActivityQueuedRequest in _instrumentActivityQueuedList)
                {
                    if (instrumentActivityQueuedRequest.RequestId == excludingRequestId)
                    {
                        continue;
                    }

                    var result = instrumentActivityQueuedRequest.FindUsedTrayPositions(_controlSoftware.CurrentMethodCycleNumber);
                    // Items may report null when they use no tray positions; such items are
                    // skipped instead of being added.
                    if (result != null)
                    {
                        retVal.AddRange(result);
                    }
                }
            }

            // Positions claimed by several items appear once, in the order of their last
            // occurrence in the combined list.
            retVal = DistinctNumbersLate(retVal);

            return retVal;
        }

        /// <summary>
        /// Shared path of every Add*ToQueue method: append, refresh the interaction flags, try to
        /// send, and remove again on an error. The result starts as Error and then carries the new
        /// item's RequestId, so the caller can track the item even when it only waits in the queue.
        /// </summary>
        private InstrumentActivityRequestResult AddRequestToQueueAndProcess(IInstrumentActivityQueuedRequest listItem)
        {
            var result = new InstrumentActivityRequestResult { Result = InstrumentActivityRequestResult.ResultType.Error };

            lock (_instrumentActivityQueuedList)
            {
                // Appending before sending matters: SendListItemToInstrument finds the predecessor
                // by the item's position in the list, so an item not yet in the list would be
                // treated as having no predecessor.
                _instrumentActivityQueuedList.Add(listItem);

                _logger.Debug($"Queue management - Added instrument activity to activity queue.{Environment.NewLine}"
                    + $"Name: {listItem.Name}{Environment.NewLine}"
                    + $"Id: {listItem.RequestId}{Environment.NewLine}"
                    + "-------------------------------------------");
            }

            UpdateListItemInteractionStatus(listItem);

            result.RequestId = listItem.RequestId;
            // SendListItemToInstrument overwrites Result. It reports Success both when the item
            // was started and when it must wait behind an item that is not ready yet.
            result = SendListItemToInstrument(listItem, result);

            if (result.Result == InstrumentActivityRequestResult.ResultType.Error)
            {
                lock (_instrumentActivityQueuedList)
                {
                    // A failed send leaves no trace in the queue. The caller receives the error
                    // texts that SendListItemToInstrument put into the result.
                    _instrumentActivityQueuedList.Remove(listItem);
                }
            }

            return result;
        }

        //
        // Handle a request to remove an item from the instrument action request queue
        //
        private InstrumentActivityRequestResult ProcessInstantRequestRemoveListItem(IInstrumentActivityQueuedRequest listItem)
        {
            // The result stays Error with no text when the item is null or neither removal
            // predicate allows removing it.
            var result = new InstrumentActivityRequestResult { Result = InstrumentActivityRequestResult.ResultType.Error };
            if (listItem != null)
            {
                // Remove directly if the list item hasn't been sent to the instrument layer yet.
                if (listItem.IsInstrumentActivityNotSentToInstrumentPossibleToRemove())
                {
                    // The neighbour is found before the removal, while the item's index is still
                    // valid. The following item is preferred; the preceding one is used only when
                    // the removed item was last.
                    var nextListItem = GetNextListItem(listItem) ?? GetPreviousListItem(listItem);

                    var removed = false;
                    lock (_instrumentActivityQueuedList)
                    {
                        // List.Remove returns false if another path removed the item in the
                        // meantime. In that case no neighbour update, success or follow-up send
                        // happens.
                        removed = _instrumentActivityQueuedList.Remove(listItem);

                        _logger.Debug($"Queue management - Removed item from activity list.{Environment.NewLine}"
                            + $"Name: {listItem.Name}{Environment.NewLine}"
                            + $"Id: {listItem.RequestId}{Environment.NewLine}"
                            + "-------------------------------------------");
                    }

                    if (removed && nextListItem != null)
                    {
                        // Check the interaction status for following item.
                        UpdateListItemInteractionStatus(nextListItem);
                    }

                    if (removed)
                    {
                        result.Result = InstrumentActivityRequestResult.ResultType.Success;
                        // ProcessImmediately tells the caller that the removal is already complete
                        // and no event from the instrument layer will follow.
                        result.ProcessImmediately = true;

                        // A removed item might have been in a blocking position in the queue. Send the next item if it
                        // is possible to send to the instrument.
                        SendNextListItemToInstrument();
                    }
                }
                else if (listItem.IsInstrumentActivitySentToInstrumentPossibleToRemove())
                {
                    // An instrument activity has been sent to the instrument layer. Send a request to abort it.
                    var instrumentActivityInstantRequest =
                        new InstrumentActivityInstantRequest(InstrumentActivityInstantRequest.InstrumentRequestType.RemoveInstrumentActivityFromList);
                    // The three false flags are passed to the remove parameters as they stand; the
                    // item's own RequestId identifies which activity the instrument layer should
                    // drop.
                    var removeRequestParameters =
                        new InstrumentActivityParametersRemoveAction(listItem.RequestId, false, false, false);

                    // Stored before the call so that HandleInstrumentActivityRemovedOnRequest and
                    // HandleMultiStepRunStepRemoved can match the reply by this instant request's
                    // id. Any older instant request is replaced.
                    _instrumentActivityInstantItem = instrumentActivityInstantRequest;
                    _instrumentActivityStarter.RemoveActivityOnRequest(instrumentActivityInstantRequest.RequestId, removeRequestParameters);

                    _logger.Debug($"Queue management - Sent removal request to instrument layer.{Environment.NewLine}"
                        + $"Name: {listItem.Name}{Environment.NewLine}"
                        + $"Id: {listItem.RequestId}{Environment.NewLine}"
                        + "-------------------------------------------");

                    instrumentActivityInstantRequest.State = InstrumentActivityInstantRequest.InstrumentActivityRequestState.RequestSentToInstrument;

                    result.Result = InstrumentActivityRequestResult.ResultType.Success;
                    // The returned id is that of the instant request, not of the queued item,
                    // because the removal finishes only when the reply for this id is handled.
                    result.RequestId = instrumentActivityInstantRequest.RequestId;
                }
            }

            return result;
        }

        /// <summary>
        /// Moves by removing the item and inserting it at newIndex in the shortened list. For a
        /// queue [A, B, C, D], moving A to index 2 gives [B, C, A, D]. Both indices must lie within
        /// the current count, otherwise nothing changes and false is returned.
        /// </summary>
        private bool MoveInstrumentActivityToIndex(IInstrumentActivityQueuedRequest activityToMove, int newIndex)
        {
            if (activityToMove == null)
            {
                return false;
            }

            //
            // get index of activity to be moved
            //
            var movingItemIndex = GetInstrumentActivityListIndex(activityToMove);
            if (movingItemIndex < 0 || movingItemIndex >= _instrumentActivityQueuedList.Count)
            {
                return false;
            }

            //
            // basic check on new index value
            //
            if (newIndex < 0 || newIndex >= _instrumentActivityQueuedList.Count)
            {
                return false;
            }

            //
            // rearrange list
            //
            _instrumentActivityQueuedList.RemoveAt(movingItemIndex);
            // Because the removal happens first, newIndex refers to positions in the list without
            // the moved item. This is why newIndex equal to Count is rejected above even though
            // Insert would accept that value on the shortened list.
            _instrumentActivityQueuedList.Insert(newIndex, activityToMove);
            return true;
        }

        /// <summary>
        /// Completes a reorder started by SendClearListOnReOrder. It acts only when requestId
        /// equals the outstanding instant request, which is cleared here even if the move then
        /// fails.
        /// </summary>
        public bool HandleInstrumentActivityMoveToIndex(Guid requestId, IInstrumentActivityQueuedRequest activityToMove, int newIndex)
        {
            if (activityToMove == null)
            {
                return false;
            }

            var instantItem = _instrumentActivityInstantItem;
            if (instantItem == null || instantItem.RequestId != requestId)
            {
                return false;
            }
            _instrumentActivityInstantItem = null;

            // The first item that waits for user input or is pending is recorded before the move.
            // Afterwards it is compared with the new first such item to see whether a different
            // item now heads the waiting part of the queue.
            var beforeCurrentlyPaused = _instrumentActivityQueuedList.FirstOrDefault(a => a.IsInstrumentActivityStateUserInputRequiredOrPending());

            var movingItemIndex = GetInstrumentActivityListIndex(activityToMove);
            if (movingItemIndex < 0 || movingItemIndex >= _instrumentActivityQueuedList.Count)
            {
                return false;
            }

            if (!MoveInstrumentActivityToIndex(activityToMove, newIndex))
            {
                return false;
            }

            var afterCurrentlyPaused = _instrumentActivityQueuedList.FirstOrDefault(a => a.IsInstrumentActivityStateUserInputRequiredOrPending());

            // If the move put a different waiting item in front, that item is reset to require
            // user input again, since it is now the one the queue waits on. If the same item is
            // still in front, or none exists, nothing is reset.
            if (afterCurrentlyPaused != beforeCurrentlyPaused && afterCurrentlyPaused != null)
            {
                afterCurrentlyPaused.ResetActivityToUserInputRequiredState();
            }

            // The instrument's list was cleared before this move, so every item already handed
            // over is marked ReadyToBeSent again. Nothing is sent here; the reset items wait for
            // the next send attempt.
            SetAllSentToInstrumentActivitiesToStateUserInteractionRequireReadyToBeSent();

            return true;
        }

        /// <summary>
        /// Two stages: validation of the move, then the clear-list request that carries the item id
        /// and target index. Each failure gives its own user text and detailed text, and both are
        /// logged as errors.
        /// </summary>
        public InstrumentActivityRequestResult ProcessInstantRequestReorderInstrumentActivityToIndex(IInstrumentActivityQueuedRequest listItemToMove, int newIndex)
        {
            var result = new InstrumentActivityRequestResult { Result = InstrumentActivityRequestResult.ResultType.Error };
            if (ValidateMoveInstrumentActivityToIndex(listItemToMove, newIndex))
            {
                if (SendClearListOnReOrder(listItemToMove, newIndex))
                {
                    result.Result = InstrumentActivityRequestResult.ResultType.Success;
                }
                else
                {
                    result.ErrorText = "Failed to send this activity to the instrument.";
                    result.ErrorTextDetailed =
                        $"{nameof(InstrumentActivityManager)}.ProcessInstantRequestMoveInstrumentActivityToIndex: Failed to move activity since a clear list request could not be sent to the instrument.";

                    _logger.Error(result.ErrorTextDetailed);
                }
            }
            else
            {
                result.ErrorText = "Failed to move the selected activity. Please make sure that the affected items are in pending mode.";
                result.ErrorTextDetailed =
                    $"{nameof(InstrumentActivityManager)}.ProcessInstantRequestMoveInstrumentActivityToIndex: Failed to move activity since validation was not passed";

                _logger.Error(result.ErrorTextDetailed);
            }

            return result;
        }

        /// <summary>
        /// Checks only what can be known before the instrument replies: the item exists, waits for
        /// input or is pending, and is in the queue. Whether newIndex is within range is checked
        /// later in MoveInstrumentActivityToIndex.
        /// </summary>
        private bool ValidateMoveInstrumentActivityToIndex(IInstrumentActivityQueuedRequest listItemToMove, int newIndex)
        {
            // A non valid entry
            if (listItemToMove == null)
            {
                return false;
            }

            // Only allow going into user interaction required or pending mode from a pending position
            if (!listItemToMove.IsInstrumentActivityStateUserInputRequiredOrPending())
            {
                return false;
            }

            //
            // get index of activity to be moved
            //
            var movingItemIndex = GetInstrumentActivityListIndex(listItemToMove);
            if (movingItemIndex < 0 || movingItemIndex >= _instrumentActivityQueuedList.Count)
            {
                return false;
            }

            // Inside a method run. Disallow moving to first position.
            if ((AnySingleStepOrMultiStepActivityOngoing() && (newIndex == 0)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears the instrument layer's activity list ahead of a reorder. Both the item to move
        /// and the target index go into the client data, so the reply handler has what it needs to
        /// perform the move.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool SendClearListOnReOrder(IInstrumentActivityQueuedRequest listItemToMove, int newIndex)
        {
            bool result;
            var instantRequest =
                new InstrumentActivityInstantRequest(InstrumentActivityInstantRequest.InstrumentRequestType.ClearListOnReorder);
            try
            {
                var clientData =
                    new InstrumentActivityListClearedOnReorderClientData(
                        instantRequest.RequestId, listItemToMove.RequestId, newIndex);

                // The instant item is stored before the call so a quick reply can be matched by
                // HandleInstrumentActivityMoveToIndex. If the call throws, the field is set back
                // to null below.
                _instrumentActivityInstantItem = instantRequest;
                _instrumentActivityStarter.ClearInstrumentActivityList(clientData);
                instantRequest.State = InstrumentActivityInstantRequest.InstrumentActivityRequestState.RequestSentToInstrument;
                result = true;
            }
            catch (Exception e)
            {
                // Any exception is reduced to false and logged with its message only; the caller
                // turns false into the "clear list request could not be sent" error.
                result = false;
                _instrumentActivityInstantItem = null;
                _logger.Error(e.Message);
            }

            return result;
        }

        /// <summary>
        /// Null-tolerant static wrapper: a null activity is ignored instead of throwing.
        /// </summary>
        public static void ResetInstrumentActivityToUserInputRequiredState(IInstrumentActivityQueuedRequest activity)
        {
            if (activity != null)
            {
                activity.ResetActivityToUserInputRequiredState();
            }
        }

        /// <summary>
        /// Applies to an item only when it is in UserActionRequired or QueueBlocked. Its queue
        /// manager completes it with the extra parameters, and on success the item is sent. If that
        /// send fails, the item goes back to UserActionRequired so the user can try again.
        /// </summary>
        private InstrumentActivityRequestResult UpdateInstrumentActivityInList(Guid requestId, object additionalParams)
        {
            var result = new InstrumentActivityRequestResult { Result = InstrumentActivityRequestResult.ResultType.Error };
            var instrumentActivityListItemUpdated = false;

            var listItem = GetInstrumentActivityListItem(requestId);
            if (listItem != null)
            {
                if (listItem.State == InstrumentActivityRequestState.UserActionRequired ||
                    listItem.State == InstrumentActivityRequestState.QueueBlocked)
                {
                    // The flag records only that a matching item in a completable state was found.
                    // A failure inside the queue manager still counts as updated, so the "failed
                    // to locate" texts below are not applied in that case.
                    instrumentActivityListItemUpdated = true;

                    // Update the instrument inactivity list with a request for the instrument layer
                    result = listItem.QueueManager.CompleteQueuedInstrumentActivity(_controlSoftware, listItem, additionalParams, result);

                    if (result.Result == InstrumentActivityRequestResult.ResultType.Success)
                    {
                        // Send a request for the instrument layer to start the instrument activity
                        result = SendListItemToInstrument(listItem, result);

                        // If sending failed, reset request to user input required mode.
                        if (result.Result == InstrumentActivityRequestResult.ResultType.Error)
                        {
                            listItem.State = InstrumentActivityRequestState.UserActionRequired;
                        }
                    }
                }
            }

            // If the instrument activity requested could not be found. Set an error for this.
            if (instrumentActivityListItemUpdated == false)
            {
                // Set when the id is unknown or the item is in any other state; the result is
                // still the initial Error at this point.
                result.ErrorText = "Failed to locate the corresponding entry in the instrument activity list.";
                result.ErrorTextDetailed =
                    $"{nameof(InstrumentActivityManager)}.{nameof(UpdateInstrumentActivityInList)}: Failed locate the corresponding entry in the instrument action list";
            }

            return result;
        }

        //
        // Send a new item from the instrument action request queue to the instrument layer.
        //
        private void SendNextListItemToInstrument()
        {
            // A multi-step activity might have completed/aborted in which case it is reset.
            // If there still are activities left, pick up the first one as currently reported multi-step activity.
            if (_instrumentActivityQueuedList.Any() &&
                _instrumentActivityQueuedList.First() is InstrumentActivityQueuedRequestMultiStep)
            {
                _currentlyRunningMultiStepActivity = _instrumentActivityQueuedList.First();
            }

            bool canSendNow = false;
            var blockingItemIdx = 0;
            var readyToBeSentItemIdx = 0;

            _logger.Debug($"Queue management - Attempting to send next instrument activity to the instrument layer.{Environment.NewLine}"
                + "-------------------------------------------");

            // If there are any blocking item in the queue get the index for this list item.
            // A blocking item has either one of the following states:
            // - InstrumentActivityQueuedRequest item: UserInputRequired, Blocked
            // - InstrumentActivityQueuedRequestMultiStep item: UserInputRequired, Running, AbortingWashing.
            var currentInstrumentListItem = _instrumentActivityQueuedList.FirstOrDefault(
                s => (s is InstrumentActivityQueuedRequest && (
                          s.State == InstrumentActivityRequestState.UserActionRequired ||
                          s.State == InstrumentActivityRequestState.QueueBlocked)) ||
                     (s is InstrumentActivityQueuedRequestMultiStep && (
                          ((InstrumentActivityQueuedRequestMultiStep)s).MultiStepState == MultiStepActivityState.UserInputRequired ||
                          ((InstrumentActivityQueuedRequestMultiStep)s).MultiStepState == MultiStepActivityState.Running ||
                          ((InstrumentActivityQueuedRequestMultiStep)s).MultiStepState == MultiStepActivityState.AbortingWashing)));
            if (currentInstrumentListItem != null)
            {
                blockingItemIdx = _instrumentActivityQueuedList.IndexOf(currentInstrumentListItem);
                _logger.Debug($"Queue management - Attempting to send next instrument activity to the instrument layer: Found blocking item.{Environment.NewLine}"
                    + $"Name: {currentInstrumentListItem.Name}{Environment.NewLine}"
                    + $"Id: {currentInstrumentListItem.RequestId}{Environment.NewLine}"
                    + "-------------------------------------------");
            }

            // Find the next item in the queue that is ready to be sent.
            var nextInstrumentListItem =
                _instrumentActivityQueuedList.FirstOrDefault(s => s.State == InstrumentActivityRequestState.ReadyToBeSent);
            if (nextInstrumentListItem != null)
            {
                readyToBeSentItemIdx = _instrumentActivityQueuedList.IndexOf(nextInstrumentListItem);
                _logger.Debug($"Queue management - Attempting to send next instrument activity to the instrument layer: Found item ready to be sent.{Environment.NewLine}"
                    + $"Name: {nextInstrumentListItem.Name}{Environment.NewLine}"
                    + $"Id: {nextInstrumentListItem.RequestId}{Environment.NewLine}"
                    + "-------------------------------------------");
            }

            // Allow sending if the running method ended up after the blocking item in the queue or
            // if the blocking item doesn't exist anymore and the ready to be sent item does exist.
            if ((currentInstrumentListItem == null && nextInstrumentListItem != null) ||
                    (currentInstrumentListItem != null && nextInstrumentListItem != null && readyToBeSentItemIdx <= blockingItemIdx))
            {
                canSendNow = true;
                _logger.Debug($"Queue management - Attempting to send next instrument activity to the instrument layer: Ok to send item ready to be sent.{Environment.NewLine}"
                    + $"Blocking item index: {blockingItemIdx}{Environment.NewLine}"
                    + $"Ready to be sent item index: {readyToBeSentItemIdx}{Environment.NewLine}"
                    + "-------------------------------------------");
            }

            // Send the method run request to the instrument layer if there is not another method in the way.
            if (canSendNow)
            {
                // Saved method in the queue waiting to run.
                var result = new InstrumentActivityRequestResult();
                // The result is discarded here. SendListItemToInstrument still applies its own
                // rule that the item's predecessor must be ready, and on an exception it shows a
                // dialog and sets error texts that nobody reads.
                SendListItemToInstrument(nextInstrumentListItem, result);
            }
        }

        /// <summary>
        /// Returns the item directly before the given one. The first item, or a null argument,
        /// yields null. SendListItemToInstrument relies on the null to treat an item as the head of
        /// the queue.
        /// </summary>
        public IInstrumentActivityQueuedRequest GetPreviousListItem(IInstrumentActivityQueuedRequest listItem)
        {
            IInstrumentActivityQueuedRequest resultListItem = null;
            if (listItem != null)
            {
                var currentItemIndex = _instrumentActivityQueuedList.IndexOf(listItem);
                if (currentItemIndex > 0)
                {
                    resultListItem = _instrumentActivityQueuedList[currentItemIndex - 1];
                }
            }

            return resultListItem;
        }

        /// <summary>
        /// Returns the item directly after the given one, or null for a null argument or the last
        /// item. The remove paths call it before removing an item so they can refresh the neighbour
        /// afterwards.
        /// </summary>
        public IInstrumentActivityQueuedRequest GetNextListItem(IInstrumentActivityQueuedRequest listItem)
        {
            IInstrumentActivityQueuedRequest resultListItem = null;
            if (listItem != null)
            {
                var currentItemIndex = _instrumentActivityQueuedList.IndexOf(listItem);
                if (currentItemIndex < _instrumentActivityQueuedList.Count - 1)
                {
                    resultListItem = _instrumentActivityQueuedList[currentItemIndex + 1];
                }
            }

            return resultListItem;
        }

        //
        // Send an item from the instrument action request queue to the instrument layer.
        //
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private InstrumentActivityRequestResult SendListItemToInstrument(IInstrumentActivityQueuedRequest listItem, InstrumentActivityRequestResult result)
        {
            //
            // Check previous entry in the list
            // An entry can only be started if it is the first pending entry in the list
            result.Result = InstrumentActivityRequestResult.ResultType.Error;
            bool previousItemReadyOrFirstItem;
            var previousListItem = GetPreviousListItem(listItem);
            if (previousListItem != null)
            {
                // Previous item is in a ready state
                if (previousListItem.IsInstrumentActivityReady())
                {
                    previousItemReadyOrFirstItem = true;
                }
                else
                {
                    // Previous item is not in a ready state. Item can't be sent now
                    previousItemReadyOrFirstItem = false;
                    // Success here means "accepted but waiting": the item stays queued and is sent
                    // later by SendNextListItemToInstrument once the item ahead becomes ready.
                    result.Result = InstrumentActivityRequestResult.ResultType.Success;
                }
            }
            else
            {
                // No previous item was identified. E.g. first item in the list.
                previousItemReadyOrFirstItem = true;
            }

            // Send list item to instrument layer if valid conditions are met.
            try
            {
                if (previousItemReadyOrFirstItem && listItem.State == InstrumentActivityRequestState.ReadyToBeSent)
                {
                    listItem.QueueManager.StartInstrumentActivity(_instrumentActivityStarter, listItem.RequestId);
                    // The state moves to sent only after StartInstrumentActivity returns. If the
                    // start throws, the item keeps its earlier state, except where a catch block
                    // sets it to UserActionRequired.
                    listItem.GotoSentToInstrumentState();

                    result.Result = InstrumentActivityRequestResult.ResultType.Success;

                    _logger.Info($"'{listItem.Name}' Start");

                    _logger.Debug($"Queue management - Sent instrument activity to instrument layer.{Environment.NewLine}"
                        + $"Name: {listItem.Name}{Environment.NewLine}"
                        + $"Id: {listItem.RequestId}{Environment.NewLine}"
                        + "-------------------------------------------");
                }
                else
                {
                    // Covers an item not in ReadyToBeSent, such as one still waiting for user
                    // input; this counts as accepted.
                    result.Result = InstrumentActivityRequestResult.ResultType.Success;
                }
            }
            catch (DatabaseLostConnectionException)
            {
                // This is a fatal error. Revert the state in the queue and propagate the error.
                listItem.State = InstrumentActivityRequestState.UserActionRequired;
                // The item is put back to UserActionRequired before the exception is rethrown, so
                // the queue shows it as needing the user again whatever the caller does next.
                throw;
            }
            catch (DatabaseUpdateFailedNotUniqueNameException databaseUpdateFailedNotUniqueNameException)
            {
                listItem.State = InstrumentActivityRequestState.UserActionRequired;
                KnownExceptionHandler.HandleException(databaseUpdateFailedNotUniqueNameException, _dialogService);
                // Result stays Error from the top of the method. The item waits for the user, so a
                // new name can be given and the item completed again.
                result.ErrorText = result.ErrorTextDetailed = "Name already exists.";
            }
            catch (ChipIsDockedInOtherInstrumentException) 
            {
                // The item's state is left as it was. Callers that restore a backup (the chip dock
                // and undock steps) return the item to its earlier step on this Error.
                result.Result = InstrumentActivityRequestResult.ResultType.Error;
                result.ErrorText = "Chip selected for docking is connected to another instrument.";
                result.ErrorTextDetailed = result.ErrorText;
            }
            catch (Exception e)
            {
                result.Result = InstrumentActivityRequestResult.ResultType.Error;
                result.ErrorText = string.Format(CultureInfo.CurrentCulture, "Failed to send instrument activity request to instrument");
                // The detailed text names AddInstrumentActivityToList as the method and includes
                // the request id, name, run type and full exception text, each on its own line.
                result.ErrorTextDetailed = string.Format(CultureInfo.CurrentCulture, "{0}.{1}: Failed to send the following instrument activity to the instrument:{2}{3}{4}{5}{6}{7}{8}{9}",
                    nameof(InstrumentActivityManager),
                    "AddInstrumentActivityToList",
                    Environment.NewLine,
                    listItem.RequestId,
                    Environment.NewLine,
                    listItem.Name,
                    Environment.NewLine,
                    listItem.RunTypeToString(),
                    Environment.NewLine,
                    e.ToString());

                _logger.Error($"Description: {result.ErrorTextDetailed}. Exception text: {e.Message}");
                // Every unclassified send failure is shown to the user immediately, in addition to
                // being returned in the result and logged.
                _dialogService.ShowException(e);
            }

            return result;
        }

        /// <summary>
        /// Replaces the item's activity reference with the latest one reported by the instrument
        /// layer; any earlier reference is not disposed here.
        /// </summary>
        private static void UpdateListItemWithInstrumentActivity(IInstrumentActivityQueuedRequest listItem,
            IInstrumentActivity receivedInstrumentActivity)
        {
            listItem.InstrumentActivity = receivedInstrumentActivity;
        }

        /// <summary>
        /// Records the tray position a tool driver item uses. Unknown ids are ignored, and
        /// multi-step items of any other type are only logged as errors. The lookup and the
        /// assignment happen under the queue lock.
        /// </summary>
        public void UpdateTrayPositionUsedFromTool(Guid requestId, int trayPosition)
        {
            lock (_instrumentActivityQueuedList)
            {
                var listItem = GetInstrumentActivityListItemMultiStep(requestId);
                if (listItem == null)
                {
                    return;
                }

                if (listItem.MultiStepType == MultiStepActivityType.ToolDriver)
                {
                    listItem.ToolTrayPosition = trayPosition;
                    return;
                }

                _logger.Error(
                    FormattableString.Invariant(
                        $"->{nameof(InstrumentActivityManager)}.{nameof(UpdateTrayPositionUsedFromTool)}(id={requestId}, trayPosition={trayPosition}) - Bad type: {listItem.Name}, MultiStep={listItem.MultiStepAction}, Type={listItem.MultiStepType}"));
            }
        }

        /// <summary>
        /// Forwards a new tray layout to whatever callbacks are subscribed on the item. An unknown
        /// id, or no subscribers, does nothing.
        /// </summary>
        public void UpdateTrayPositioning(Guid requestId, IReadOnlyList<IRackTray> updatedTrayList)
        {
            var item = GetInstrumentActivityListItem(requestId);
            item?.TrayPositioningUpdatedCallback?.Invoke(updatedTrayList);
        }

        /// <summary>
        /// Subscriptions attach to the queued item itself, so they stop being reachable once the
        /// item leaves the queue. A subscription made before the item is queued is silently
        /// dropped.
        /// </summary>
        public void AddTrayPositioningUpdateCallback(Guid requestId, TrayPositioningUpdatedCallback callback)
        {
            var item = GetInstrumentActivityListItem(requestId);
            if (item != null)
            {
                item.TrayPositioningUpdatedCallback += callback;
            }
        }

        /// <summary>
        /// Removal mirrors AddTrayPositioningUpdateCallback and only affects an item that is still
        /// queued.
        /// </summary>
        public void RemoveTrayPositioningUpdateCallback(Guid requestId, TrayPositioningUpdatedCallback callback)
        {
            var item = GetInstrumentActivityListItem(requestId);
            if (item != null)
            {
                item.TrayPositioningUpdatedCallback -= callback;
            }
        }

        /// <summary>
        /// Walks backwards from the item before the requested one and returns the first buffer
        /// position that is not None. For [A set, B None, C], querying C skips B and returns A's
        /// position. An unknown id gives index -1, so the loop never runs and None is returned.
        /// </summary>
        public BufferPosition GetDefaultBufferPositionForActivity(Guid requestId)
        {
            var currentActivity = GetInstrumentActivityListItem(requestId);
            
            for (var idx = GetInstrumentActivityListIndex(currentActivity) - 1; idx >= 0; idx--)
            {
                currentActivity = _instrumentActivityQueuedList[idx];
                if (currentActivity.BufferPosition != BufferPosition.None)
                {
                    return currentActivity.BufferPosition;
                }
            }

            return BufferPosition.None;
        }

        /// <summary>
        /// Set all activities waiting for user input or that are in pending mode to be in a pending state.
        /// </summary>
        /// <param name="activityToExcept">This activity will not get its state changed.</param>
        internal void SetAllPendingActivitiesToStateUserInteractionRequired(IInstrumentActivityQueuedRequest activityToExcept)
        {
            // The list is enumerated without the lock; items in any state other than waiting for
            // input or pending are left alone.
            foreach (var item in _instrumentActivityQueuedList)
            {
                if (item != null && item != activityToExcept && item.IsInstrumentActivityStateUserInputRequiredOrPending())
                {
                    item.ResetActivityToUserInputRequiredState();
                }
            }
        }

        //
        // After a reorder, activities already sent to the instrument are made ready to be sent again
        // 
        private void SetAllSentToInstrumentActivitiesToStateUserInteractionRequireReadyToBeSent()
        {
            foreach (var item in _instrumentActivityQueuedList)
            {
                if (item != null)
                {
                    if (item.State == InstrumentActivityRequestState.RequestSentToInstrument)
                    {
                        item.State = InstrumentActivityRequestState.ReadyToBeSent;
                    }

                    UpdateListItemInteractionStatus(item);
                }
            }
        }

        /// <summary>
        /// Only the paused and resumed reasons change the flag; every other update reason leaves
        /// the current pause state as it was.
        /// </summary>
        private static void SetPauseStatus(IInstrumentActivityQueuedRequest listItem,
            InstrumentActivityUpdateReason updateReason)
        {
            switch (updateReason)
            {
                case InstrumentActivityUpdateReason.ProgressCountdownPaused:
                    listItem.ActivityPaused = true;
                    break;
                case InstrumentActivityUpdateReason.ProgressCountdownResumed:
                    listItem.ActivityPaused = false;
                    break;
            }
        }

        /// <summary>
        /// Stores the reported activity on the item and maps the activity state onto the queue
        /// state. Running sets StartedTimestamp, and the end states set ReadyTimestamp. Multi-step
        /// items also get a matching MultiStepState. Error code and description are copied when the
        /// activity carries an error. States not listed change only the stored activity.
        /// </summary>
        private void UpdateListItemWithInstrumentActivityAndSetStatus(IInstrumentActivityQueuedRequest listItem,
            IInstrumentActivity receivedInstrumentActivity)
        {
            UpdateListItemWithInstrumentActivity(listItem, receivedInstrumentActivity);

            var currentActivityState = receivedInstrumentActivity.State;
            switch (currentActivityState)
            {
                case InstrumentActivityState.Running:
                    listItem.State = InstrumentActivityRequestState.Running;
                    listItem.StartedTimestamp = DateTimeOffset.Now;

                    var runMethodItem = listItem as InstrumentActivityQueuedRequestMultiStep;
                    if (runMethodItem != null)
                    {
                        runMethodItem.MultiStepState = MultiStepActivityState.Running;
                    }
                    break;
                case InstrumentActivityState.AbortingWashing:
                    listItem.State = InstrumentActivityRequestState.AbortingWashing;

                    var washItem = listItem as InstrumentActivityQueuedRequestMultiStep;
                    if (washItem != null)
                    {
                        washItem.MultiStepState = MultiStepActivityState.AbortingWashing;
                    }

                    _logger.Info("Washing after abort...");

                    break;
                case InstrumentActivityState.Failed:
                    listItem.State = InstrumentActivityRequestState.Failed;
                    listItem.ReadyTimestamp = DateTimeOffset.Now;

                    // Complete a multi-step item.
                    var multiStepFailedItem = listItem as InstrumentActivityQueuedRequestMultiStep;
                    if (multiStepFailedItem != null)
                    {
                        multiStepFailedItem.MultiStepState = MultiStepActivityState.Failed;
                    }

                    // The activity was stored on the item at the top of this method, so the error
                    // read here belongs to the current report.
                    if (listItem.InstrumentActivity.Error != null)
                    {
                        listItem.ErrorCode = listItem.InstrumentActivity.Error.ErrorCode;
                        listItem.ErrorDescription = listItem.InstrumentActivity.Error.CreateErrorMessage();

                        _logger.Info($"'{listItem.Name}' Error: {listItem.ErrorCode ?? "null"}");
                    }
                    else
                    {
                        _logger.Info($"'{listItem.Name}' Failed");
                    }

                    break;
                case InstrumentActivityState.Ready:
                    // For a multi-step item, Ready means only that one step finished: the item
                    // stays in the queue and waits for user input before its next step. Only
                    // single-step items are logged as ready here.
                    listItem.State = InstrumentActivityRequestState.Completed;
                    listItem.ReadyTimestamp = DateTimeOffset.Now;

                    // Complete a multi-step item.
                    var multiStepItem = listItem as InstrumentActivityQueuedRequestMultiStep;
                    if (multiStepItem != null)
                    {
                        multiStepItem.MultiStepState = MultiStepActivityState.UserInputRequired;
                    }
                    else
                    {
                        _logger.Info($"'{listItem.Name}' Ready");
                    }

                    break;
                case InstrumentActivityState.Aborted:
                    listItem.State = InstrumentActivityRequestState.Aborted;
                    listItem.ReadyTimestamp = DateTimeOffset.Now;
                    // Complete a multi-step item.
                    var abortedItem = listItem as InstrumentActivityQueuedRequestMultiStep;
                    if (abortedItem != null)
                    {
                        abortedItem.MultiStepState = MultiStepActivityState.Aborted;
                    }

                    // The null guard only affects the log text; the earlier lines in this case
                    // have already used listItem.
                    _logger.Info($"'{listItem?.Name ?? "null"}' Aborted");

                    break;
                case InstrumentActivityState.QueueBlocked:
                    // A queue-blocked item makes SendNextListItemToInstrument hold back every
                    // ready item behind it, until the item is completed through
                    // UpdateInstrumentActivityInList.
                    listItem.State = InstrumentActivityRequestState.QueueBlocked;
                    listItem.ReadyTimestamp = DateTimeOffset.Now;

                    if (listItem.InstrumentActivity.Error != null)
                    {
                        listItem.ErrorCode = listItem.InstrumentActivity.Error.ErrorCode;
                        listItem.ErrorDescription = listItem.InstrumentActivity.Error.CreateErrorMessage();
                    }

                    _logger.Info("Queue blocked");

                    break;
                case InstrumentActivityState.QueueResumed:
                    listItem.State = InstrumentActivityRequestState.QueueResumed;
                    listItem.ReadyTimestamp = DateTimeOffset.Now;

                    if (listItem.InstrumentActivity.Error != null)
                    {
                        listItem.ErrorCode = listItem.InstrumentActivity.Error.ErrorCode;
                        listItem.ErrorDescription = listItem.InstrumentActivity.Error.CreateErrorMessage();
                    }

                    _logger.Info("Queue resumed");

                    break;
                case InstrumentActivityState.Stopped:
                    listItem.State = InstrumentActivityRequestState.QueueStopped;
                    listItem.ReadyTimestamp = DateTimeOffset.Now;

                    if (listItem.InstrumentActivity.Error != null)
                    {
                        listItem.ErrorCode = listItem.InstrumentActivity.Error.ErrorCode;
                        listItem.ErrorDescription = listItem.InstrumentActivity.Error.CreateErrorMessage();
                    }

                    _logger.Info("Queue stopped");

                    break;
            }

            // Runs for every state, including the unlisted ones, so the remove and abort flags
            // always match the state just set.
            UpdateListItemInteractionStatus(listItem);
        }

        //
        // Update a queued instrument activity with the correct user iteraction status
        //
        private void UpdateListItemInteractionStatus(IInstrumentActivityQueuedRequest listItem)
        {
            UpdateCanRemoveListItem(listItem);
            UpdateCanAbortListItem(listItem);
        }

        /// <summary>
        /// An item is abortable when its own predicate says so. If it is running and not already
        /// aborting, the instrument starter must also allow an abort at this moment.
        /// </summary>
        private void UpdateCanAbortListItem(IInstrumentActivityQueuedRequest listItem)
        {
            var canAbort = listItem.IsInstrumentActivityAbortAble();
            if (listItem.IsInstrumentActivityStateRunningNotAborting())
            {
                canAbort = canAbort && _instrumentActivityStarter.CheckAbort();
            }

            listItem.CanAbort = canAbort;
        }

        /// <summary>
        /// Removal is offered exactly for items that wait for user input or are pending;
        /// ProcessInstantRequestRemoveListItem applies its own predicates when the removal is
        /// actually requested.
        /// </summary>
        private static void UpdateCanRemoveListItem(IInstrumentActivityQueuedRequest listItem)
        {
            listItem.CanRemove = listItem.IsInstrumentActivityStateUserInputRequiredOrPending();
        }

        /// <summary>
        /// Reply to a removal request for a multi-step item. When the ids match, the item is not
        /// removed; it is reset to its last user-input state and its driver callback is told, so
        /// the user can redo the step. The instant request is cleared even if no queued item
        /// matches.
        /// </summary>
        public IInstrumentActivityQueuedRequest HandleMultiStepRunStepRemoved(InstrumentActivityRemovedEventArgs args)
        {
            IInstrumentActivityQueuedRequest activity = null;

            if (_instrumentActivityInstantItem?.RequestId == args.RequestId && args.Activity != null)
            {
                activity = _instrumentActivityQueuedList.FirstOrDefault(s => s.RequestId == args.Activity.RequestId);
                if (activity != null)
                {
                    activity.ResetActivityToUserInputRequiredState();
                    if (activity is InstrumentActivityQueuedRequestMultiStep s)
                    {
                        s.MultiStepDriverCallback.ActivityResetToLatestUserInteractionState(activity.RequestId);
                    }

                    UpdateListItemInteractionStatus(activity);
                }
                
                _instrumentActivityInstantItem = null;
            }

            return activity;
        }

        /// <summary>
        /// Reply to a removal sent through ProcessInstantRequestRemoveListItem. Removal happens
        /// only when the reply's id matches the outstanding instant request and the named activity
        /// is still queued. Its instrument activity is disposed, it leaves the list, its
        /// neighbour's flags are refreshed and the next item is tried.
        /// </summary>
        public IInstrumentActivityQueuedRequest HandleInstrumentActivityRemovedOnRequest(InstrumentActivityRemovedEventArgs args)
        {
            var itemRemoved = false;
            IInstrumentActivityQueuedRequest listItemRemoved = null;

            if (_instrumentActivityInstantItem?.RequestId == args.RequestId && args.Activity != null)
            {
                listItemRemoved = _instrumentActivityQueuedList.FirstOrDefault(s => s.RequestId == args.Activity.RequestId);
                if (listItemRemoved != null)
                {
                    itemRemoved = true;

                    if (listItemRemoved.InstrumentActivity != null)
                    {
                        DisposeInstrumentActivity(listItemRemoved.InstrumentActivity);
                    }

                    // The instant request is cleared only when a matching queued item was found.
                    // If the reply names an item no longer queued, the field keeps the stale
                    // request until another request replaces it.
                    _instrumentActivityInstantItem = null;
                }
            }

            if (itemRemoved)
            {
                // The neighbour is found before the removal so its index is still valid; the
                // following item is preferred, otherwise the preceding one.
                var nextItem = GetNextListItem(listItemRemoved) ?? GetPreviousListItem(listItemRemoved);

                lock (_instrumentActivityQueuedList)
                {
                    _instrumentActivityQueuedList.Remove(listItemRemoved);

                    _logger.Debug($"Queue management - Instrument activity removed from activity list upon event reception.{Environment.NewLine}"
                        + $"Name: {listItemRemoved.Name}{Environment.NewLine}"
                        + $"Id: {listItemRemoved.RequestId}{Environment.NewLine}"
                        + "-------------------------------------------");
                }

                if (nextItem != null)
                {
                    // Check the interaction status for following item
                    UpdateListItemInteractionStatus(nextItem);
                }

                // An item was removed from the list. Send next
                SendNextListItemToInstrument();
            }

            return listItemRemoved;
        }

        /// <summary>
        /// Marks the reported item as running and makes it the current activity. It also tells the
        /// control software whether a multi-step activity is active and hands the item's method
        /// callback, which may be null, to the callback manager. Returns null for an activity no
        /// queued item matches.
        /// </summary>
        public IInstrumentActivityQueuedRequest HandleInstrumentActivityStarted(IInstrumentActivity instrumentActivity)
        {
            var listItem = _instrumentActivityQueuedList.FirstOrDefault(s => s.RequestId == instrumentActivity.RequestId);
            if (listItem != null)
            {
                UpdateListItemWithInstrumentActivityAndSetStatus(listItem, instrumentActivity);
                _currentlyRunningQueuedInstrumentActivity = listItem;

                _controlSoftware.IsMultiStepActivityActiveFeedback = listItem is InstrumentActivityQueuedRequestMultiStep;

                var currentlyRunningMethod = listItem.QueueManager?.GetMethodRunCallback();
                _currentlyRunningMethodManager.SetCurrentlyRunningMethod(currentlyRunningMethod);

                return listItem;
            }

            return null;
        }

        /// <summary>
        /// Handles progress, pause and resume reports for a running item. Reports with Ready,
        /// Failed or Aborted states are ignored here and return null, because those end states are
        /// handled by HandleInstrumentListItemReady.
        /// </summary>
        public IInstrumentActivityQueuedRequest HandleInstrumentActivityUpdatedDuringRun(IInstrumentActivity instrumentActivity,
            InstrumentActivityUpdateReason updateReason)
        {
            var listItem = _instrumentActivityQueuedList.FirstOrDefault(s => s.RequestId == instrumentActivity.RequestId);
            if (listItem != null)
            {
                if (instrumentActivity.State != InstrumentActivityState.Ready &&
                    instrumentActivity.State != InstrumentActivityState.Failed &&
                    instrumentActivity.State != InstrumentActivityState.Aborted)
                {
                    UpdateListItemWithInstrumentActivityAndSetStatus(listItem, instrumentActivity);
                    // The pause flag is set after the state mapping, so the update reason decides
                    // pause or resume whatever state was reported.
                    SetPauseStatus(listItem, updateReason);

                    return listItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Handles an end report. The item's state is updated first, then neighbour flags or
        /// pending items are adjusted. Regular items and ready checkpoints leave the queue, and the
        /// next item is tried. Multi-step items stay queued here and leave through
        /// HandleMultiStepItemCompleted, Failed or Aborted.
        /// </summary>
        public IInstrumentActivityQueuedRequest HandleInstrumentListItemReady(IInstrumentActivity instrumentActivity)
        {
            var listItem = _instrumentActivityQueuedList.FirstOrDefault(s => s.RequestId == instrumentActivity.RequestId);
            if (listItem != null)
            {
                UpdateListItemWithInstrumentActivityAndSetStatus(listItem, instrumentActivity);

                // Taken before any removal so the item after this one can still be found by index.
                var nextItem = GetNextListItem(listItem);

                // If the current item that has been activated has failed, we need to set all other items to the userInputRequired state. 
                if (listItem.IsInstrumentActivityFailed())
                {
                    // A failure sends every other waiting or pending item back to requiring user
                    // input, so nothing later in the queue starts on its own after the failure.
                    SetAllPendingActivitiesToStateUserInteractionRequired(listItem);
                }
                else if (nextItem != null)
                {
                    UpdateListItemInteractionStatus(nextItem);
                }

                // Remove list item if this is a regular list item that has completed the run or an immobilization checkpoint.
                if (listItem is InstrumentActivityQueuedRequest ||
                    (listItem is InstrumentActivityQueuedRequestImmobilizationCheckpoint && listItem.IsInstrumentActivityReady()))
                {
                    _instrumentActivityQueuedList.Remove(listItem);
                }

                SendNextListItemToInstrument();
            }
            else
            {
                // A report for an id not in the queue may belong to the instant request; in that
                // case the instant request is cleared so a new remove or reorder can be tracked.
                if (_instrumentActivityInstantItem?.RequestId == instrumentActivity.RequestId)
                {
                    _instrumentActivityInstantItem = null;
                }
            }

            return listItem;
        }

        /// <summary>
        /// Shared end of a multi-step item: its final state and timestamp are recorded and it
        /// leaves the queue. The current multi-step reference and the control software's multi-step
        /// feedback are both cleared, so SendNextListItemToInstrument can pick a new head.
        /// </summary>
        private void SetMultiStepActivityReadyAndRemove(InstrumentActivityQueuedRequestMultiStep listItem,
            MultiStepActivityState state)
        {
            listItem.MultiStepState = state;
            listItem.MultiStepActivityReadyTimestamp = DateTimeOffset.Now;

            _instrumentActivityQueuedList.Remove(listItem);

            _currentlyRunningMultiStepActivity = null;
            _controlSoftware.IsMultiStepActivityActiveFeedback = false;
        }

        /// <summary>
        /// A null item gives an Error result; otherwise the item is closed as Aborted and the next
        /// queued item is tried. Pending items are not reset, unlike the failure path.
        /// </summary>
        public InstrumentActivityRequestResult HandleMultiStepItemAborted(InstrumentActivityQueuedRequestMultiStep listItem)
        {
            var result = new InstrumentActivityRequestResult();
            if (listItem != null)
            {
                SetMultiStepActivityReadyAndRemove(listItem, MultiStepActivityState.Aborted);

                // A multi-step was removed from the list. Send next (if any).
                SendNextListItemToInstrument();

                result.Result = InstrumentActivityRequestResult.ResultType.Success;
            }
            else
            {
                result.Result = InstrumentActivityRequestResult.ResultType.Error;
                result.ErrorText = "The selected item is not a multi-step item.";
                result.ErrorTextDetailed = $"{nameof(InstrumentActivityManager)}.{nameof(HandleMultiStepItemAborted)}: Failed to find the selected multi-step item.";
            }

            return result;
        }

        public InstrumentActivityRequestResult HandleMultiStepItemFailed(InstrumentActivityQueuedRequestMultiStep listItem)
        {
            var result = new InstrumentActivityRequestResult();
            if (listItem != null)
            {
                SetMultiStepActivityReadyAndRemove(listItem, MultiStepActivityState.Failed);

                // As with single-step failures, remaining waiting items are returned to requiring
                // user input before the next send attempt, so the follow-up send finds nothing
                // ReadyToBeSent among them.
                SetAllPendingActivitiesToStateUserInteractionRequired(listItem);

                // A multi-step was removed from the list. Send next (if any).
                SendNextListItemToInstrument();

                result.Result = InstrumentActivityRequestResult.ResultType.Success;
            }
            else
            {
                result.Result = InstrumentActivityRequestResult.ResultType.Error;
                result.ErrorText = "The selected item is not a multi-step item.";
                result.ErrorTextDetailed = $"{nameof(InstrumentActivityManager)}.{nameof(HandleMultiStepItemFailed)}: Failed to find the selected multi-step item.";
            }

            return result;
        }

        /// <summary>
        /// Closes the item as Completed and tries the next one. A duplicate-name error raised while
        /// starting that next item is rethrown after resetting an item to user input; other
        /// exceptions from the send are already handled inside SendListItemToInstrument.
        /// </summary>
        public InstrumentActivityRequestResult HandleMultiStepItemCompleted(InstrumentActivityQueuedRequestMultiStep listItem)
        {
            var result = new InstrumentActivityRequestResult();
            if (listItem != null)
            {
                SetMultiStepActivityReadyAndRemove(listItem, MultiStepActivityState.Completed);

                try
                {
                    _logger.Info($"'{listItem.Name ?? "null"}' Ready");

                    // A multi-step was removed from the list. Send next (if any).
                    SendNextListItemToInstrument();
                }
                catch(DatabaseUpdateFailedNotUniqueNameException)
                {
                    // The item returned by GetNextListItem for the completed item is reset to user
                    // input required before the exception is rethrown, so the user can supply a
                    // different name and complete it again.
                    GetNextListItem(listItem)?.ResetActivityToUserInputRequiredState();
                    throw;
                }

                result.Result = InstrumentActivityRequestResult.ResultType.Success;
            }
            else
            {
                result.Result = InstrumentActivityRequestResult.ResultType.Error;
                result.ErrorText = "The selected item is not a multi-step item.";
                result.ErrorTextDetailed = $"{nameof(InstrumentActivityManager)}.{nameof(HandleMultiStepItemCompleted)}: Failed to find the selected multi-step item.";
            }

            return result;
        }

        /// <summary>
        /// Called once an item has failed, been aborted or completed. It clears the running
        /// references if they point at this item and then disposes the item's instrument activity.
        /// A null activity is tolerated, but a null item is not.
        /// </summary>
        public void DisposeCurrentActivity(IInstrumentActivityQueuedRequest listItem)
        {
            _logger.Debug($"Queue management - Analyzing ready event: The instrument activity has failed, aborted or completed.{Environment.NewLine}"
                + $"Name: {listItem.Name}{Environment.NewLine}"
                + $"Id: {listItem.RequestId}{Environment.NewLine}"
                + "-------------------------------------------");

            ResetCurrentInstrumentActivity(listItem);
            DisposeInstrumentActivity(listItem.InstrumentActivity);
        }

        /// <summary>
        /// Reference comparison: only the very item being tracked as running clears the field and
        /// the callback manager's current method. Another item leaves both untouched.
        /// </summary>
        private void ResetCurrentInstrumentActivity(IInstrumentActivityQueuedRequest listItem)
        {
            if (_currentlyRunningQueuedInstrumentActivity == listItem)
            {
                _currentlyRunningQueuedInstrumentActivity = null;
                _currentlyRunningMethodManager.SetCurrentlyRunningMethod(null);
            }
        }

        private static void DisposeInstrumentActivity(IInstrumentActivity instrumentActivity)
        {
            instrumentActivity?.Dispose();
        }

        # region IDisposable Support

        /// <summary>
        /// The finalizer passes false, so it only sets the disposed flag and never touches the
        /// callback manager, which may already have been finalized.
        /// </summary>
        ~InstrumentActivityManager()
        {
            Dispose(false);
        }

        /// <summary>
        /// Explicit disposal releases the callback manager and suppresses the finalizer, since
        /// nothing is left for it to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Virtual so a subclass can release its own resources; the _disposed flag makes any second
        /// call a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _currentlyRunningMethodManager?.Dispose();
                }

                _disposed = true;
            }
        }
        #endregion IDisposable Support
    }
}
