/*
 * Carries a one-off instrument request: a fresh id, the request type and a three-value outcome
 * state. It also has a static helper that turns request types into display text. The constructor
 * sets the id and type only and leaves State for the caller.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    public class InstrumentActivityInstantRequest
    {
        /// <summary>
        /// Random Guid from Guid.NewGuid, unlike the sequential ids given to queued requests.
        /// </summary>
        public Guid RequestId { get; set; }
        public InstrumentRequestType RequestType { get; set; }
        public InstrumentActivityRequestState State { get; set; }

        /// <summary>
        /// State is not assigned, so it starts at RequestSentToInstrument, the enum's zero value.
        /// </summary>
        public InstrumentActivityInstantRequest(InstrumentRequestType requestType)
        {
            RequestId = Guid.NewGuid();
            RequestType = requestType;
        }

        /// <summary>
        /// Returns display text for a request type; ClearListOnReorder, OpenChipHatch, LockDoor,
        /// UnlockDoor and EnableStandby have no case and give an empty string, never null.
        /// </summary>
        public static string InstrumentRequestTypeToString(InstrumentRequestType actionType)
        {
            var actionRequestString = string.Empty;
            switch (actionType)
            {
                case InstrumentRequestType.RemoveInstrumentActivityFromList:
                    actionRequestString = "Remove activity";
                    break;
                case InstrumentRequestType.RemoveInstrumentActivityFromListOnReorder:
                    actionRequestString = "Remove activity on reorder";
                    break;
                case InstrumentRequestType.MoveInstrumentActivityOneStepToLowerIndex:
                    actionRequestString = "Move activity on move up";
                    break;
                case InstrumentRequestType.MoveInstrumentActivityOneStepToHigherIndex:
                    actionRequestString = "Move activity on move down";
                    break;
                case InstrumentRequestType.StartStandby:
                    actionRequestString = "Start standby";
                    break;
                case InstrumentRequestType.StopStandby:
                    actionRequestString = "Stop standby";
                    break;
                case InstrumentRequestType.Abort:
                    actionRequestString = "Abort";
                    break;
                case InstrumentRequestType.OpenDoor:
                    actionRequestString = "Open hotel door";
                    break;
                case InstrumentRequestType.TurnLightOn:
                    actionRequestString = "Turn sample compartment light on";
                    break;
                case InstrumentRequestType.TurnLightOff:
                    actionRequestString = "Turn sample compartment light off";
                    break;
            }
            return actionRequestString;
        }

        /// <summary>
        /// Outcome of an instant request; the values are explicit, so reordering the members keeps
        /// their numbers.
        /// </summary>
        public enum InstrumentActivityRequestState
        {
            RequestSentToInstrument = 0,
            Failed = 1,
            Success = 2
        }

        /// <summary>
        /// Members from RemoveInstrumentActivityFromList to StopStandby number 0 to 6; Abort is
        /// pinned to 8, so no member has 7, and the members after Abort continue from 9 to 15.
        /// </summary>
        public enum InstrumentRequestType
        {
            RemoveInstrumentActivityFromList,
            [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ListOn")]
            RemoveInstrumentActivityFromListOnReorder,
            MoveInstrumentActivityOneStepToLowerIndex,
            MoveInstrumentActivityOneStepToHigherIndex,
            ClearListOnReorder,
            StartStandby,
            StopStandby,
            Abort = 8,
            OpenDoor,
            TurnLightOn,
            TurnLightOff,
            OpenChipHatch,
            LockDoor,
            UnlockDoor,
            EnableStandby
        }
    }
}
