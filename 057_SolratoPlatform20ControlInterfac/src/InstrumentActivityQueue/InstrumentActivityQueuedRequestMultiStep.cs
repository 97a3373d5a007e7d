/*
 * A queued instrument activity request that follows a multi-step activity through two separate
 * state fields: the queue-level State and the driver-reported MultiStepState. The constructors
 * give it a sequential RequestId, MinValue timestamps and fresh Estimates. The multi-step form
 * also starts it in UserActionRequired with a driver callback and a queue manager attached. The
 * query methods sort the pair of states for callers that decide whether to prompt the user,
 * remove, abort or report the request, and the string methods turn them into display labels. Tray
 * lookup either returns the single tool tray or hands off to a shared helper that reads rack trays
 * through the queue manager.
 */
namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DAL.Entity.Models;

    public class InstrumentActivityQueuedRequestMultiStep : IInstrumentActivityQueuedRequest
    {
        /// <summary>
        /// Sentinel for no tool tray. FindUsedTrayPositions treats any value of zero or less as
        /// unset, so -1 falls through to the shared rack lookup.
        /// </summary>
        public const int UndefinedTrayPosition = -1;

        /// <summary>
        /// Start with what steps needs to be added before the queued method in question.
        /// And after every successful performed action remove it from the queue.
        /// </summary>
        /// <param name="name">Name of the multi-step instrument activity</param>
        /// <param name="actionType">Type of action</param>
        public InstrumentActivityQueuedRequestMultiStep(string name, RunTypeEnumeration actionType)
        {
            // The id is assigned only here and cannot change afterwards, because RequestId has
            // only a getter.
            RequestId = SequentialGuidGenerator.NewSequentialGuid();

            Name = name;
            ActionType = actionType;
            
            ActivityPaused = false;
            FastAction = false;

            // Both timestamps start at DateTimeOffset.MinValue because the type is not nullable;
            // callers fill them in later through the public setters.
            StartedTimestamp = DateTimeOffset.MinValue;
            ReadyTimestamp = DateTimeOffset.MinValue;
            RuntimeAndConsumptionEstimates = new Estimates();

            // Neither removal nor abort is offered until some caller sets these flags.
            CanRemove = false;
            CanAbort = false;
        }
        
        /// <summary>
        /// Runs the basic constructor first, then marks the request as a multi-step action waiting
        /// for user action. MultiStepState is not assigned here, so it keeps its default enum
        /// value.
        /// </summary>
        public InstrumentActivityQueuedRequestMultiStep(string name, MultiStepActivityType multiStepType, string multiStepId, RunTypeEnumeration actionType, IQueueManager queueManager, IMultistepDriverCallback multiStepDriverCallBack) : this(name, actionType)
        {
            State = InstrumentActivityRequestState.UserActionRequired;
            MultiStepDriverCallback = multiStepDriverCallBack;
            MultiStepType = multiStepType;
            MultiStepActionId = multiStepId;
            MultiStepAction = true;
            // Without a queue manager, FindUsedTrayPositionsShared cannot be used; the
            // two-argument constructor leaves this null.
            QueueManager = queueManager;
        }

        public bool IsMethodSaved { get; set; }

        /// <summary>
        /// QueueManager for the queue that is responsible for this activity
        /// </summary>
        public IQueueManager QueueManager { get; set; }

        public Guid RequestId { get; }
        public string Name { get; }
        public RunTypeEnumeration ActionType { get; set; }
        public bool ActivityPaused { get; set; }
        public bool FastAction { get; }

        public string ErrorCode { get; set; }
        public string ErrorDescription { get; set; }
        public InstrumentActivityRequestState State { get; set; }

        public Estimates RuntimeAndConsumptionEstimates { get; set; }

        public MultiStepActivityType MultiStepType { get; set; }
        public string MultiStepActionId { get; set; }

        /// <summary>Determines if it is a multi-step instrument activity or not.</summary>
        public bool MultiStepAction { get; set; }

        /// <summary>Current state of the multi-step instrument activity as known by the method driver.</summary>
        public MultiStepActivityState MultiStepState { get; set; }

        /// <summary>Performance improvement. Used to start countdown on UI one second before the actual completion</summary>
        public DateTimeOffset MultiStepActivityReadyTimestamp { get; set; }

        /// <summary>
        /// Starts at the sentinel so that a request with no tool tray uses the shared rack-tray
        /// lookup.
        /// </summary>
        public int ToolTrayPosition { get; set; } = UndefinedTrayPosition;

        public IMultistepDriverCallback MultiStepDriverCallback { get; set; }

        public IInstrumentActivity InstrumentActivity { get; set; }

        public bool CanRemove { get; set; }
        public bool CanAbort { get; set; }

        public DateTimeOffset StartedTimestamp { get; set; }

        public DateTimeOffset ReadyTimestamp { get; set; }

        public BufferPosition BufferPosition { get; set; }

        public TrayPositioningUpdatedCallback TrayPositioningUpdatedCallback { get; set; }

        /// <summary>
        /// Returns a one-item list when a tool tray is set, for example ToolTrayPosition 3 gives
        /// {3}. Otherwise it returns the shared helper's result, which is null when no rack trays
        /// are known.
        /// </summary>
        public IReadOnlyCollection<int> FindUsedTrayPositions(int currentCycleNumber)
        {
            return ToolTrayPosition > 0 ? new List<int> { ToolTrayPosition } : InstrumentActivityQueuedRequestShared.FindUsedTrayPositionsShared(this, currentCycleNumber);
        }

        /// <summary>
        /// Clears the tool tray before marking the request as sent, so later FindUsedTrayPositions
        /// calls use the rack-tray lookup instead of the tool position.
        /// </summary>
        public void GotoSentToInstrumentState()
        {
            ToolTrayPosition = UndefinedTrayPosition;
            State = InstrumentActivityRequestState.RequestSentToInstrument;
        }

        /// <summary>
        /// Returns true if the current <see cref="IInstrumentActivityQueuedRequest"/> is in a
        /// state that requires user input.
        /// </summary>
        /// <returns>True if the current <see cref="IInstrumentActivityQueuedRequest"/> is in a state that requires user input, otherwise false.</returns>
        public bool InstrumentActivityNeedsUserInput()
        {
            // Input is needed only when State is neither ReadyToBeSent nor RequestSentToInstrument
            // and MultiStepState is FirstActionNotStarted or UserInputRequired. For example, State
            // UserActionRequired with MultiStepState Running gives false, while the same State
            // with FirstActionNotStarted gives true.
            if ((State == InstrumentActivityRequestState.ReadyToBeSent) || (State == InstrumentActivityRequestState.RequestSentToInstrument) ||
                ((MultiStepState != MultiStepActivityState.FirstActionNotStarted) && (MultiStepState != MultiStepActivityState.UserInputRequired)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true if the current <see cref="IInstrumentActivityQueuedRequest"/> is in a
        /// state that requires user input AFTER activity is started (between multiple steps).
        /// </summary>
        /// <returns>True if the current <see cref="IInstrumentActivityQueuedRequest"/> requires user input after activity is started (between multiple steps), otherwise false.</returns>
        public bool InstrumentActivityNeedsUserInputBetweenSteps()
        {
            // Unlike InstrumentActivityNeedsUserInput, this ignores State and looks only at the
            // driver's multi-step state.
            if (MultiStepState == MultiStepActivityState.UserInputRequired)
                return true;
            return false;
        }

        /// <summary>
        /// Returns true if the current <see cref="IInstrumentActivityQueuedRequest"/> is in a
        /// state that is saved but merely awaiting processing.
        /// </summary>
        /// <returns>True if the current <see cref="IInstrumentActivityQueuedRequest"/> is stored but awaiting processing, otherwise false.</returns>
        public bool IsInstrumentActivityStateUserInputRequiredOrPending()
        {
            // True before the first action starts, whatever State is, and also whenever the
            // request is ready to send or already sent.
            if (MultiStepState == MultiStepActivityState.FirstActionNotStarted ||
                State == InstrumentActivityRequestState.ReadyToBeSent ||
                State == InstrumentActivityRequestState.RequestSentToInstrument)
                return true;
            return false;
        }

        /// <summary>
        /// Returns true if the current <see cref="IInstrumentActivityQueuedRequest"/> is in a
        /// state that is awaiting processing.
        /// </summary>
        /// <returns>True if the current <see cref="IInstrumentActivityQueuedRequest"/> is stored but awaiting processing, otherwise false.</returns>
        public bool AnySingleStepOrMultiStepActivitiesAddedButNotConfirmed()
        {
            // Only the not-yet-started multi-step state counts here; State is not consulted.
            if (MultiStepState == MultiStepActivityState.FirstActionNotStarted)
                return true;
            return false;
        }

        public bool IsInstrumentActivityPending()
        {
            // Pending means queued for or handed to the instrument; this gives the same result as
            // IsInstrumentActivityInputCompleted.
            if (State == InstrumentActivityRequestState.ReadyToBeSent ||
                State == InstrumentActivityRequestState.RequestSentToInstrument)
                return true;
            return false;
        }

        public bool IsInstrumentActivityInputCompleted()
        {
            if (State == InstrumentActivityRequestState.ReadyToBeSent ||
                State == InstrumentActivityRequestState.RequestSentToInstrument)
                return true;
            return false;
        }

        public bool IsInstrumentActivityReady()
        {
            // The three terminal multi-step states; any other state, including
            // FirstActionNotStarted, gives false.
            return MultiStepState == MultiStepActivityState.Failed || MultiStepState == MultiStepActivityState.Aborted || MultiStepState == MultiStepActivityState.Completed;
        }

        public bool IsInstrumentActivityAbortAble()
        {
            // Abort is possible while running, while waiting for input between steps, during abort
            // washing or while changing all solutions. Aborting itself is not in the list.
            return MultiStepState == MultiStepActivityState.Running || MultiStepState == MultiStepActivityState.UserInputRequired ||
                MultiStepState == MultiStepActivityState.AbortingWashing || MultiStepState == MultiStepActivityState.ChangingAllSolutions;
        }

        public bool IsInstrumentActivityAborted()
        {
            return MultiStepState == MultiStepActivityState.Aborted;
        }

        public bool IsInstrumentActivityFailed()
        {
            return MultiStepState == MultiStepActivityState.Failed;
        }

        public bool IsInstrumentActivityStateRunningNotAborting()
        {
            // Same as IsInstrumentActivityRunning but without the two aborting states.
            if (MultiStepState == MultiStepActivityState.Running || MultiStepState == MultiStepActivityState.ChangingAllSolutions)
                return true;
            return false;
        }

        public bool IsInstrumentActivityRunning()
        {
            // Running here also covers the abort phases. The shared tray lookup relies on this
            // check to limit trays by cycle.
            if (MultiStepState == MultiStepActivityState.Running || MultiStepState == MultiStepActivityState.ChangingAllSolutions
                || MultiStepState == MultiStepActivityState.Aborting || MultiStepState == MultiStepActivityState.AbortingWashing)
                return true;
            return false;
        }

        public bool IsInstrumentActivityOngoing()
        {
            // Ongoing is IsInstrumentActivityRunning plus UserInputRequired, so it excludes only
            // FirstActionNotStarted and the terminal states.
            if (MultiStepState == MultiStepActivityState.UserInputRequired ||
                MultiStepState == MultiStepActivityState.Running || MultiStepState == MultiStepActivityState.Aborting ||
                MultiStepState == MultiStepActivityState.AbortingWashing || MultiStepState == MultiStepActivityState.ChangingAllSolutions)
                return true;
            return false;
        }

        public bool IsInstrumentActivityNotSentToInstrumentPossibleToRemove()
        {
            // Removal before sending needs both conditions: the first action has not started, and
            // State is UserActionRequired or ReadyToBeSent.
            if (MultiStepState == MultiStepActivityState.FirstActionNotStarted
                && (State == InstrumentActivityRequestState.UserActionRequired
                || State == InstrumentActivityRequestState.ReadyToBeSent))
                return true;
            return false;
        }

        public bool IsInstrumentActivitySentToInstrumentPossibleToRemove()
        {
            // The counterpart for a request already sent to the instrument whose first action has
            // not started yet.
            if (MultiStepState == MultiStepActivityState.FirstActionNotStarted
                && State == InstrumentActivityRequestState.RequestSentToInstrument)
                return true;
            return false;
        }

        public void ResetActivityToUserInputRequiredState()
        {
            // Both states go back to their pre-start values before the driver is told. The
            // null-conditional call skips notification when no callback was given, as with the
            // two-argument constructor.
            State = InstrumentActivityRequestState.UserActionRequired;
            MultiStepState = MultiStepActivityState.FirstActionNotStarted;

            // Send the latest setting back to method driver
            MultiStepDriverCallback?.ActivityResetToLatestUserInteractionState(RequestId);
        }

        public string RunTypeToString()
        {
            // Only ToolDriver has a label. Every other run type gives an empty string.
            string retVal = "";
            if (ActionType == RunTypeEnumeration.ToolDriver)
                retVal = "Tool method";
            return retVal;
        }

        public string InstrumentActivityStateToString()
        {
            string retVal = "";
            // Unlisted states fall through and return an empty string. ReadyToBeSent and
            // RequestSentToInstrument both show as Pending.
            switch (State)
            {
                case InstrumentActivityRequestState.UserActionRequired:
                    retVal = "Action required";
                    break;
                case InstrumentActivityRequestState.ReadyToBeSent:
                    retVal = "Pending";
                    break;
                case InstrumentActivityRequestState.RequestSentToInstrument:
                    retVal = "Pending";
                    break;
                case InstrumentActivityRequestState.Running:
                    retVal = "Running";
                    break;
                case InstrumentActivityRequestState.Completed:
                    retVal = "Completed";
                    break;
                case InstrumentActivityRequestState.Failed:
                    retVal = "Failed";
                    break;
                case InstrumentActivityRequestState.Aborting:
                    retVal = "Aborting";
                    break;
                // AbortingWashing is labelled Washing, which matches the multi-step label below.
                case InstrumentActivityRequestState.AbortingWashing:
                    retVal = "Washing";
                    break;
                case InstrumentActivityRequestState.ChangingAllSolutions:
                    retVal = "Changing all solutions";
                    break;
                case InstrumentActivityRequestState.Aborted:
                    retVal = "Aborted";
                    break;
            }
            return retVal;
        }

        public string MultiStepActivityStateToString()
        {
            string retVal = "";
            // Unlisted multi-step states fall through and return an empty string.
            switch (MultiStepState)
            {
                case MultiStepActivityState.FirstActionNotStarted:
                case MultiStepActivityState.UserInputRequired:
                    // For the two waiting multi-step states the label depends on State:
                    // UserActionRequired or Completed shows Action required, and anything else,
                    // such as ReadyToBeSent, shows Pending.
                    if (State == InstrumentActivityRequestState.UserActionRequired ||
                        State == InstrumentActivityRequestState.Completed)
                        retVal = "Action required";
                    else
                        retVal = "Pending";
                    break;
                case MultiStepActivityState.Running:
                    retVal = "Running";
                    break;
                case MultiStepActivityState.Aborting:
                    retVal = "Aborting";
                    break;
                case MultiStepActivityState.AbortingWashing:
                    retVal = "Washing";
                    break;
                case MultiStepActivityState.ChangingAllSolutions:
                    retVal = "Changing all solutions";
                    break;
                case MultiStepActivityState.Aborted:
                    retVal = "Aborted";
                    break;
                case MultiStepActivityState.Completed:
                    retVal = "Completed";
                    break;
                case MultiStepActivityState.Failed:
                    retVal = "Failed";
                    break;
            }
            return retVal;
        }

    }

    /// <summary>
    /// Works on any IInstrumentActivityQueuedRequest and relies only on its QueueManager and
    /// IsInstrumentActivityRunning.
    /// </summary>
    public static class InstrumentActivityQueuedRequestShared
    {
        public static IReadOnlyCollection<int> FindUsedTrayPositionsShared(IInstrumentActivityQueuedRequest request, int currentCycleNumber)
        {
            // request.QueueManager must be set before this call is made.
            var instrumentActivityParams = request.QueueManager.GetInstrumentActivityParametersMethodRun();
            
            // Returns null when there are no parameters or no rack trays. While the activity is
            // running, it keeps used trays whose UsedUntilCycle is at or after the current cycle;
            // otherwise it keeps all used trays. Both branches sort by UsedUntilCycle and report
            // TrayPositionInHotel, falling back to the tray Id when that is 0. For example, used
            // trays (position 0, id 4, until 2) and (position 5, until 7) at cycle 3 give {5}
            // while running and {4, 5} otherwise.
            return instrumentActivityParams?.RackTrays == null ? null
                    : request.IsInstrumentActivityRunning() ?
                    instrumentActivityParams.RackTrays
                            .Where(tray => tray.IsUsed && (tray.UsedUntilCycle >= currentCycleNumber))
                            .OrderBy(tray => tray.UsedUntilCycle)
                            .Select(tray => (tray.TrayPositionInHotel != 0) ? tray.TrayPositionInHotel : tray.Id).ToList() :
                    instrumentActivityParams.RackTrays
                            .Where(tray => tray.IsUsed)
                            .OrderBy(tray => tray.UsedUntilCycle)
                            .Select(tray => (tray.TrayPositionInHotel != 0) ? tray.TrayPositionInHotel : tray.Id)
                            .ToList();
        }
    }
}
