/*
 * Queue entry for an immobilization checkpoint, implementing the same queued-request interface
 * with a narrower state model. It starts in UserActionRequired, is marked as a fast action and
 * uses no tray positions. It always reports itself as not abortable. Its predicates add the
 * queue-control states QueueBlocked, QueueResumed and QueueStopped. State is a plain auto-property
 * here, so unlike the general queued request its changes are not logged.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    public class InstrumentActivityQueuedRequestImmobilizationCheckpoint : IInstrumentActivityQueuedRequest
    {
        public bool IsMethodSaved { get; set; }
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
        public bool MultiStepAction { get; set; }
        public IInstrumentActivity InstrumentActivity { get; set; }
        public bool CanRemove { get; set; }
        public bool CanAbort { get; set; }
        public DateTimeOffset StartedTimestamp { get; set; }
        public DateTimeOffset ReadyTimestamp { get; set; }
        public int ToolTrayPosition { get; set; }
        public BufferPosition BufferPosition { get; set; }

        public TrayPositioningUpdatedCallback TrayPositioningUpdatedCallback { get; set; }

        /// <summary>
        /// Name and ActionType are fixed. ToolTrayPosition keeps the int default of 0 and the
        /// timestamps keep their defaults, since none of them is assigned.
        /// </summary>
        public InstrumentActivityQueuedRequestImmobilizationCheckpoint(IQueueManager queueManager)
        {
            RequestId = SequentialGuidGenerator.NewSequentialGuid();
            Name = "Immobilization checkpoint";
            ActionType = RunTypeEnumeration.ImmobilizationCheckpoint;
            State = InstrumentActivityRequestState.UserActionRequired;
            QueueManager = queueManager;
            FastAction = true;
        }

        /// <summary>
        /// Returns a new empty list on every call and ignores the cycle number.
        /// </summary>
        public IReadOnlyCollection<int> FindUsedTrayPositions(int currentCycleNumber)
        {
            return new List<int>();
        }

        /// <summary>
        /// Only changes State and leaves ToolTrayPosition as it is.
        /// </summary>
        public void GotoSentToInstrumentState()
        {
            State = InstrumentActivityRequestState.RequestSentToInstrument;
        }

        /// <summary>
        /// QueueBlocked also counts as needing input, and IsInstrumentActivityOngoing counts it as
        /// well, so a blocked checkpoint is both.
        /// </summary>
        public bool InstrumentActivityNeedsUserInput()
        {
            return State == InstrumentActivityRequestState.UserActionRequired || State == InstrumentActivityRequestState.QueueBlocked;
        }

        public bool InstrumentActivityNeedsUserInputBetweenSteps()
        {
            return false;
        }

        /// <summary>
        /// Unlike the general request, RequestSentToInstrument does not count here; the pending and
        /// input-completed checks also test ReadyToBeSent alone.
        /// </summary>
        public bool IsInstrumentActivityStateUserInputRequiredOrPending()
        {
            return State == InstrumentActivityRequestState.UserActionRequired || State == InstrumentActivityRequestState.ReadyToBeSent;
        }

        /// <summary>
        /// Always false, whatever the state.
        /// </summary>
        public bool AnySingleStepOrMultiStepActivitiesAddedButNotConfirmed()
        {
            return false;
        }

        public bool IsInstrumentActivityPending()
        {
            return State == InstrumentActivityRequestState.ReadyToBeSent;
        }

        public bool IsInstrumentActivityInputCompleted()
        {
            return State == InstrumentActivityRequestState.ReadyToBeSent;
        }

        /// <summary>
        /// QueueStopped appears here and in IsInstrumentActivityFailed, so a stopped queue makes
        /// the checkpoint ready and failed at once; QueueResumed is ready without being failed.
        /// </summary>
        public bool IsInstrumentActivityReady()
        {
            return State == InstrumentActivityRequestState.Completed || State == InstrumentActivityRequestState.QueueResumed ||
                   State == InstrumentActivityRequestState.QueueStopped;
        }

        /// <summary>
        /// The abortable and aborted checks always return false.
        /// </summary>
        public bool IsInstrumentActivityAbortAble()
        {
            return false;
        }

        public bool IsInstrumentActivityAborted()
        {
            return false;
        }

        public bool IsInstrumentActivityFailed()
        {
            return State == InstrumentActivityRequestState.Failed || State == InstrumentActivityRequestState.QueueStopped;
        }

        /// <summary>
        /// Both running checks accept only Running.
        /// </summary>
        public bool IsInstrumentActivityStateRunningNotAborting()
        {
            return State == InstrumentActivityRequestState.Running;
        }

        public bool IsInstrumentActivityRunning()
        {
            return State == InstrumentActivityRequestState.Running;
        }

        public bool IsInstrumentActivityOngoing()
        {
            return State == InstrumentActivityRequestState.Running || State == InstrumentActivityRequestState.QueueBlocked;
        }

        /// <summary>
        /// This returns true in every state, and the sent-to-instrument variant always returns
        /// false.
        /// </summary>
        public bool IsInstrumentActivityNotSentToInstrumentPossibleToRemove()
        {
            return true;
        }

        public bool IsInstrumentActivitySentToInstrumentPossibleToRemove()
        {
            return false;
        }

        public void ResetActivityToUserInputRequiredState()
        {
            State = InstrumentActivityRequestState.UserActionRequired;
        }

        public string RunTypeToString()
        {
            return "Immobilization checkpoint";
        }

        /// <summary>
        /// Returns an empty string for every state.
        /// </summary>
        public string InstrumentActivityStateToString()
        {
            return string.Empty;
        }
    }
}
