/*
 * Represents one entry in the instrument activity queue and answers the queue's questions about it
 * from a single State value. The five-argument constructor starts a request as UserActionRequired
 * or ReadyToBeSent, and GotoSentToInstrumentState moves it to RequestSentToInstrument. The Is...
 * predicates group later states such as Running, Aborting and Completed into the categories the
 * queue asks about. Every State change goes through a setter that can write a debug log line. Tray
 * use is resolved by a shared helper, and two methods turn ActionType and State into display text.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    public class InstrumentActivityQueuedRequest : IInstrumentActivityQueuedRequest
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

        /// <summary>
        /// Holds -1 (UndefinedTrayPosition) until a slot is assigned; GotoSentToInstrumentState
        /// sets it back to -1.
        /// </summary>
        public int ToolTrayPosition { get; set; } = UndefinedTrayPosition;
        public const int UndefinedTrayPosition = -1;

        private readonly ILogger _logger;
        const string LogPrefix = "InstrumentActivityQueuedRequest.";

        /// <summary>
        /// Backing field so the setter can log each transition; the log line is written before the
        /// assignment, and only when debug logging is enabled.
        /// </summary>
        private InstrumentActivityRequestState _state;
        public InstrumentActivityRequestState State
        {
            get => _state;
            set
            {
                if (_logger.IsDebugEnabled)
                {
                    _logger.Debug($"{LogPrefix}{nameof(State)}={value}, name={Name}, requestId={RequestId}");
                }
                _state = value;
            }
        }

        public Estimates RuntimeAndConsumptionEstimates { get; set; }
        public IInstrumentActivity InstrumentActivity { get; set; }
        public bool CanRemove { get; set; }
        public bool CanAbort { get; set; }
        public DateTimeOffset StartedTimestamp { get; set; }
        public DateTimeOffset ReadyTimestamp { get; set; }

        public BufferPosition BufferPosition { get; set; }

        public TrayPositioningUpdatedCallback TrayPositioningUpdatedCallback { get; set; }

        /// <summary>
        /// Base constructor: a sequential id, timestamps at DateTimeOffset.MinValue, empty
        /// estimates, and no remove or abort rights. FastAction is get-only, so it stays false for
        /// this class. State is not assigned here; the five-argument overload sets it.
        /// </summary>
        public InstrumentActivityQueuedRequest(string name, RunTypeEnumeration actionType)
        {
            // The logger must exist before any State assignment, because the State setter reads
            // it.
            _logger = LogManager.GetLogger(this);

            RequestId = SequentialGuidGenerator.NewSequentialGuid();
            Name = name;
            ActionType = actionType;
            ActivityPaused = false;
            FastAction = false;
            StartedTimestamp = DateTimeOffset.MinValue;
            ReadyTimestamp = DateTimeOffset.MinValue;
            RuntimeAndConsumptionEstimates = new Estimates();
            CanRemove = false;
            CanAbort = false;
        }

        public InstrumentActivityQueuedRequest(string name, bool readyToSendToInstrument, RunTypeEnumeration actionType, bool isMethodSaved, IQueueManager queueManager) :
            this(name, actionType)
        {
            // Example: readyToSendToInstrument true gives ReadyToBeSent; false gives
            // UserActionRequired, for which InstrumentActivityNeedsUserInput returns true.
            State = readyToSendToInstrument ? InstrumentActivityRequestState.ReadyToBeSent : InstrumentActivityRequestState.UserActionRequired;
            IsMethodSaved = isMethodSaved;
            QueueManager = queueManager;
        }

        /// <summary>
        /// Delegates to InstrumentActivityQueuedRequestShared, passing this request and the current
        /// cycle number.
        /// </summary>
        public IReadOnlyCollection<int> FindUsedTrayPositions(int currentCycleNumber)
        {
            return InstrumentActivityQueuedRequestShared.FindUsedTrayPositionsShared(this, currentCycleNumber);
        }

        /// <summary>
        /// Clears the tray slot before marking the request as sent, so the sent request carries no
        /// earlier position.
        /// </summary>
        public void GotoSentToInstrumentState()
        {
            ToolTrayPosition = UndefinedTrayPosition;
            State = InstrumentActivityRequestState.RequestSentToInstrument;
        }

        /// <summary>
        /// Only UserActionRequired counts as needing input; ReadyToBeSent counts as input
        /// completed.
        /// </summary>
        public bool InstrumentActivityNeedsUserInput()
        {
            return State == InstrumentActivityRequestState.UserActionRequired;
        }

        /// <summary>
        /// Always false for this request type.
        /// </summary>
        public bool InstrumentActivityNeedsUserInputBetweenSteps()
        {
            return false;
        }

        /// <summary>
        /// True for the three states before running: UserActionRequired, ReadyToBeSent and
        /// RequestSentToInstrument.
        /// </summary>
        public bool IsInstrumentActivityStateUserInputRequiredOrPending()
        {
            return State == InstrumentActivityRequestState.UserActionRequired || State == InstrumentActivityRequestState.ReadyToBeSent || State == InstrumentActivityRequestState.RequestSentToInstrument;
        }

        /// <summary>
        /// Same test as InstrumentActivityNeedsUserInput: only UserActionRequired counts.
        /// </summary>
        public bool AnySingleStepOrMultiStepActivitiesAddedButNotConfirmed()
        {
            return State == InstrumentActivityRequestState.UserActionRequired;
        }

        /// <summary>
        /// This and IsInstrumentActivityInputCompleted test the same two states, ReadyToBeSent and
        /// RequestSentToInstrument.
        /// </summary>
        public bool IsInstrumentActivityPending()
        {
            return State == InstrumentActivityRequestState.ReadyToBeSent || State == InstrumentActivityRequestState.RequestSentToInstrument;
        }

        public bool IsInstrumentActivityInputCompleted()
        {
            return State == InstrumentActivityRequestState.ReadyToBeSent || State == InstrumentActivityRequestState.RequestSentToInstrument;
        }

        /// <summary>
        /// Terminal states are Failed, Completed and Aborted; pending and running requests return
        /// false.
        /// </summary>
        public bool IsInstrumentActivityReady()
        {
            return State == InstrumentActivityRequestState.Failed || State == InstrumentActivityRequestState.Completed || State == InstrumentActivityRequestState.Aborted;
        }

        /// <summary>
        /// Returns false for Aborting but true for AbortingWashing.
        /// </summary>
        public bool IsInstrumentActivityAbortAble()
        {
            return State == InstrumentActivityRequestState.Running || State == InstrumentActivityRequestState.AbortingWashing || State == InstrumentActivityRequestState.ChangingAllSolutions;
        }

        public bool IsInstrumentActivityAborted()
        {
            return State == InstrumentActivityRequestState.Aborted;
        }

        public bool IsInstrumentActivityFailed()
        {
            return State == InstrumentActivityRequestState.Failed;
        }

        /// <summary>
        /// Like IsInstrumentActivityRunning, but without the two aborting states.
        /// </summary>
        public bool IsInstrumentActivityStateRunningNotAborting()
        {
            return State == InstrumentActivityRequestState.Running || State == InstrumentActivityRequestState.ChangingAllSolutions;
        }

        /// <summary>
        /// This and IsInstrumentActivityOngoing accept the same four states in a different order.
        /// </summary>
        public bool IsInstrumentActivityRunning()
        {
            return State == InstrumentActivityRequestState.Running || State == InstrumentActivityRequestState.ChangingAllSolutions || State == InstrumentActivityRequestState.Aborting || State == InstrumentActivityRequestState.AbortingWashing;
        }

        public bool IsInstrumentActivityOngoing()
        {
            return State == InstrumentActivityRequestState.Running || State == InstrumentActivityRequestState.Aborting || State == InstrumentActivityRequestState.AbortingWashing || State == InstrumentActivityRequestState.ChangingAllSolutions;
        }

        /// <summary>
        /// Removal depends on whether the request has been sent: this method accepts
        /// UserActionRequired or ReadyToBeSent, and the next accepts only RequestSentToInstrument.
        /// Running or finished requests pass neither test.
        /// </summary>
        public bool IsInstrumentActivityNotSentToInstrumentPossibleToRemove()
        {
            return State == InstrumentActivityRequestState.UserActionRequired || State == InstrumentActivityRequestState.ReadyToBeSent;
        }
        public bool IsInstrumentActivitySentToInstrumentPossibleToRemove()
        {
            return State == InstrumentActivityRequestState.RequestSentToInstrument;
        }

        /// <summary>
        /// Goes through the logging setter like any other State change.
        /// </summary>
        public void ResetActivityToUserInputRequiredState()
        {
            State = InstrumentActivityRequestState.UserActionRequired;
        }

        /// <summary>
        /// Display name for ActionType; any value without a case returns an empty string.
        /// </summary>
        public string RunTypeToString()
        {
            var actionTypeString = string.Empty;
            switch (ActionType)
            {
                case RunTypeEnumeration.Immobilization:
                    actionTypeString = "Immobilization";
                    break;
                case RunTypeEnumeration.MethodBuilder:
                    actionTypeString = "Method builder";
                    break;
                case RunTypeEnumeration.Mdl:
                    actionTypeString = "MDL";
                    break;
                case RunTypeEnumeration.DockChip:
                    actionTypeString = "Chip dock";
                    break;
                case RunTypeEnumeration.UndockChip:
                    actionTypeString = "Chip un-dock";
                    break;
                case RunTypeEnumeration.SetAnalysisTemperature:
                    actionTypeString = "Set flow cell temperature";
                    break;
                case RunTypeEnumeration.SetTrayTemperature:
                    actionTypeString = "Set sample compartment temperature";
                    break;
                case RunTypeEnumeration.ChangeBufferPosition:
                    actionTypeString = "Change buffer position";
                    break;
                case RunTypeEnumeration.ImmobilizationCheckpoint:
                    actionTypeString = "Immobilization checkpoint";
                    break;
            }
            return actionTypeString;
        }

        /// <summary>
        /// ReadyToBeSent and RequestSentToInstrument both show as "Pending", and AbortingWashing
        /// shows as "Washing". States without a case, such as QueueBlocked, give an empty string.
        /// </summary>
        public string InstrumentActivityStateToString()
        {
            var instrumentActivityStateString = string.Empty;
            switch (State)
            {
                case InstrumentActivityRequestState.UserActionRequired:
                    instrumentActivityStateString = "Action required";
                    break;
                case InstrumentActivityRequestState.ReadyToBeSent:
                    instrumentActivityStateString = "Pending";
                    break;
                case InstrumentActivityRequestState.RequestSentToInstrument:
                    instrumentActivityStateString = "Pending";
                    break;
                case InstrumentActivityRequestState.Running:
                    instrumentActivityStateString = "Running";
                    break;
                case InstrumentActivityRequestState.Completed:
                    instrumentActivityStateString = "Completed";
                    break;
                case InstrumentActivityRequestState.Failed:
                    instrumentActivityStateString = "Failed";
                    break;
                case InstrumentActivityRequestState.Aborting:
                    instrumentActivityStateString = "Aborting";
                    break;
                case InstrumentActivityRequestState.AbortingWashing:
                    instrumentActivityStateString = "Washing";
                    break;
                case InstrumentActivityRequestState.ChangingAllSolutions:
                    instrumentActivityStateString = "Changing all solutions";
                    break;
                case InstrumentActivityRequestState.Aborted:
                    instrumentActivityStateString = "Aborted";
                    break;
            }
            return instrumentActivityStateString;
        }
    }
}
