/*
 * Sends instrument commands that bypass the activity queue (standby start, stop and enable, abort,
 * chip hatch, sample compartment light and hotel door) straight to the instant activity starter.
 * Each public command calls ProcessInstantRequestGeneric, which creates a new request with its own
 * RequestId, records it as the single pending instant item, dispatches on the request type and
 * fills in an InstrumentActivityRequestResult. After a successful send the item stays pending
 * until HandleInstrumentListItemReady sees an activity with the same RequestId and clears it. On
 * failure it is cleared at once. Send exceptions become an Error result and are also shown through
 * the dialog service.
 */
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Common.DialogService;
using System.Diagnostics.CodeAnalysis;
using System;
using System.Globalization;

namespace Solrato.Platform20.Control.ApplicationManagement.InstrumentActionManagement
{
    /// <summary>
    /// This manager handles the instrument methods that are sent to the instrument instantly without being placed on the queue:
    /// - Standby mode
    /// - Abort
    /// - Hotel door control
    /// </summary>
    class InstrumentInstantActivityManager
    {
        #region Fields

        /// <summary>
        /// Receives every instant command together with the RequestId of the request that produced
        /// it.
        /// </summary>
        private readonly IInstrumentInstantActivityStarter _instrumentInstantActivityStarter;
        /// <summary>
        /// Used only to show exceptions thrown while sending a request.
        /// </summary>
        private readonly IDialogService _dialogService;

        /// <summary>
        /// The one instant request awaiting completion, or null. Each new command replaces it, so
        /// only the latest request can be matched in HandleInstrumentListItemReady.
        /// </summary>
        private InstrumentActivityInstantRequest _instrumentActivityInstantItem;
        #endregion Fields

        public InstrumentInstantActivityManager(IInstrumentInstantActivityStarter instrumentInstantActivityStarter, IDialogService dialogService)
        {
            _instrumentInstantActivityStarter = instrumentInstantActivityStarter;
            _dialogService = dialogService;
        }

        /// <summary>
        /// Clears the pending instant item when the finished activity carries its RequestId. With
        /// no pending item, the lifted comparison against null is false and nothing changes. The
        /// return value is null whether or not the ids matched.
        /// </summary>
        public IInstrumentActivityQueuedRequest HandleInstrumentListItemReady(IInstrumentActivity instrumentActivity)
        {
            if (_instrumentActivityInstantItem?.RequestId == instrumentActivity.RequestId)
            {
                _instrumentActivityInstantItem = null;
            }

            // No object needs to be sent on, the request was handled here.
            return null;
        }

        /// <summary>
        /// Exposes the pending request, or null when none has been sent or the last one finished or
        /// failed.
        /// </summary>
        public InstrumentActivityInstantRequest GetInstantInstrumentActivityItem()
        {
            return _instrumentActivityInstantItem;
        }

        #region Interface

        // Standby
        public InstrumentActivityRequestResult StartStandby(InstrumentActivityParametersStandby setStandbyParameters)
        {
            // The parameters travel as object and are cast back in ProcessInstantRequestGeneric. A
            // null value or a negative Days count produces an Error result rather than a send.
            return ProcessInstantRequestGeneric(InstrumentActivityInstantRequest.InstrumentRequestType.StartStandby, setStandbyParameters);
        }
        public InstrumentActivityRequestResult StopStandby()
        {
            // Commands without parameters pass null, which their dispatch cases never read.
            return ProcessInstantRequestGeneric(InstrumentActivityInstantRequest.InstrumentRequestType.StopStandby, null);
        }

        public InstrumentActivityRequestResult EnableStandby(InstrumentActivityParametersEnableStandby enableStandbyParameters)
        {
            return ProcessInstantRequestGeneric(InstrumentActivityInstantRequest.InstrumentRequestType.EnableStandby, enableStandbyParameters);
        }

        // Abort
        public InstrumentActivityRequestResult Abort(InstrumentActivityParametersAbort abortParameters)
        {
            // Abort parameters are forwarded without validation, so a null value reaches the
            // starter as is.
            return ProcessInstantRequestGeneric(InstrumentActivityInstantRequest.InstrumentRequestType.Abort, abortParameters);
        }

        // Hotel door
        public InstrumentActivityRequestResult OpenChipHatch()
        {
            return ProcessInstantRequestGeneric(InstrumentActivityInstantRequest.InstrumentRequestType.OpenChipHatch, null);
        }

        public InstrumentActivityRequestResult TurnSampleCompartmentLightOn()
        {
            return ProcessInstantRequestGeneric(InstrumentActivityInstantRequest.InstrumentRequestType.TurnLightOn, null);
        }

        public InstrumentActivityRequestResult TurnSampleCompartmentLightOff()
        {
            return ProcessInstantRequestGeneric(InstrumentActivityInstantRequest.InstrumentRequestType.TurnLightOff, null);
        }
        
        public InstrumentActivityRequestResult OpenHotelDoor()
        {
            return ProcessInstantRequestGeneric(InstrumentActivityInstantRequest.InstrumentRequestType.OpenDoor, null);
        }

        public InstrumentActivityRequestResult LockHotelDoor()
        {
            return ProcessInstantRequestGeneric(InstrumentActivityInstantRequest.InstrumentRequestType.LockDoor, null);
        }

        public InstrumentActivityRequestResult UnlockHotelDoor()
        {
            return ProcessInstantRequestGeneric(InstrumentActivityInstantRequest.InstrumentRequestType.UnlockDoor, null);
        }

        #endregion

        #region Helpers

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private InstrumentActivityRequestResult ProcessInstantRequestGeneric(InstrumentActivityInstantRequest.InstrumentRequestType activityType, Object requestParams)
        {
            // The result starts as Error. Any path that does not explicitly set Success, such as
            // failed validation or a request type with no case below, therefore ends as a failure.
            var result = new InstrumentActivityRequestResult { Result = InstrumentActivityRequestResult.ResultType.Error };        
            var instrumentActivityInstantItem = new InstrumentActivityInstantRequest(activityType);
            // Recorded before the send, replacing any earlier pending item. The branches below
            // clear it again if the send does not succeed.
            _instrumentActivityInstantItem = instrumentActivityInstantItem;

            try
            {
                //
                // Send the request to the Instant Mode item
                //
                switch (activityType)
                {
                    // Standby
                    case InstrumentActivityInstantRequest.InstrumentRequestType.StartStandby:
                        // The cast accepts null, which validation then rejects. An object of
                        // another type throws InvalidCastException, which the catch below treats
                        // as a send failure.
                        SendRequestStartStandby( (InstrumentActivityParametersStandby)requestParams, instrumentActivityInstantItem.RequestId, result );
                        break;
                    case InstrumentActivityInstantRequest.InstrumentRequestType.StopStandby:
                        SendRequestStopStandby(instrumentActivityInstantItem.RequestId, result );
                        break;

                    // Abort
                    case InstrumentActivityInstantRequest.InstrumentRequestType.Abort:
                        SendRequestAbort( (InstrumentActivityParametersAbort)requestParams, instrumentActivityInstantItem.RequestId, result);
                        break;

                    // Hotel door
                    case InstrumentActivityInstantRequest.InstrumentRequestType.OpenDoor:
                        _instrumentInstantActivityStarter.OpenDoor(instrumentActivityInstantItem.RequestId);
                        result.Result = InstrumentActivityRequestResult.ResultType.Success;
                        break;

                    case InstrumentActivityInstantRequest.InstrumentRequestType.TurnLightOn:
                        _instrumentInstantActivityStarter.TurnLightOn(instrumentActivityInstantItem.RequestId);
                        result.Result = InstrumentActivityRequestResult.ResultType.Success;
                        break;

                    case InstrumentActivityInstantRequest.InstrumentRequestType.TurnLightOff:
                        _instrumentInstantActivityStarter.TurnLightOff(instrumentActivityInstantItem.RequestId);
                        result.Result = InstrumentActivityRequestResult.ResultType.Success;
                        break;

                    case InstrumentActivityInstantRequest.InstrumentRequestType.OpenChipHatch:
                        _instrumentInstantActivityStarter.OpenChipHatch(instrumentActivityInstantItem.RequestId);
                        result.Result = InstrumentActivityRequestResult.ResultType.Success;
                        break;

                    case InstrumentActivityInstantRequest.InstrumentRequestType.LockDoor:
                        _instrumentInstantActivityStarter.LockDoor(instrumentActivityInstantItem.RequestId); 
                        result.Result = InstrumentActivityRequestResult.ResultType.Success;
                        break;

                    case InstrumentActivityInstantRequest.InstrumentRequestType.UnlockDoor:
                        _instrumentInstantActivityStarter.UnlockDoor(instrumentActivityInstantItem.RequestId);
                        result.Result = InstrumentActivityRequestResult.ResultType.Success;
                        break;
                    case InstrumentActivityInstantRequest.InstrumentRequestType.EnableStandby:
                        SendRequestEnableStandby((InstrumentActivityParametersEnableStandby)requestParams, instrumentActivityInstantItem.RequestId, result);
                        result.Result = InstrumentActivityRequestResult.ResultType.Success;
                        break;
                        
                }

                // Only a successful send marks the request as sent and hands its RequestId back to
                // the caller for later matching. For example, StartStandby with Days = -1 stays at
                // Error, so the pending item is dropped and RequestId is not set.
                if (result.Result == InstrumentActivityRequestResult.ResultType.Success)
                {
                    instrumentActivityInstantItem.State = InstrumentActivityInstantRequest.InstrumentActivityRequestState.RequestSentToInstrument;
                    result.RequestId = instrumentActivityInstantItem.RequestId;
                }
                else
                {
                    _instrumentActivityInstantItem = null;
                }
            }
            catch (Exception e)
            {
                // Overwrites any Success set before the throw, for instance the one
                // CheckRequestParamsStartStandby writes before the starter's StartStandby call
                // runs.
                result.Result = InstrumentActivityRequestResult.ResultType.Error;
                result.ErrorText = "Failed to send the activity to the instrument.";
                // The detailed text carries the request type name and, on a new line, the
                // exception message. The pending item is cleared so no later activity can match
                // this failed request.
                result.ErrorTextDetailed = string.Format(CultureInfo.CurrentCulture, "InstrumentActivityManager.ProcessInstantRequestGeneric: Failed to send the request {0} to the instrument. Details:{1}{2}", InstrumentActivityInstantRequest.InstrumentRequestTypeToString(activityType), Environment.NewLine, e.Message);
                _instrumentActivityInstantItem = null;
                // The exception is also shown to the user here. Callers still receive the Error
                // result that was filled in above.
                _dialogService.ShowException(e);
            }
            
            return result;
        }

        /// <summary>
        /// The abort, stop-standby and enable-standby senders mark Success as soon as the starter
        /// returns without throwing. No acknowledgement from the instrument is awaited here.
        /// </summary>
        private void SendRequestAbort(InstrumentActivityParametersAbort abortParameters, Guid requestId, InstrumentActivityRequestResult result)
        {
            // Request the abort from the instrument.
            _instrumentInstantActivityStarter.Abort(requestId, abortParameters);

            result.Result = InstrumentActivityRequestResult.ResultType.Success;
        }

        private void SendRequestStopStandby(Guid requestId, InstrumentActivityRequestResult result)
        {
            // Request the standby mode to stop from the instrument.
            _instrumentInstantActivityStarter.StopStandby(requestId);

            result.Result = InstrumentActivityRequestResult.ResultType.Success;
        }

        private void SendRequestStartStandby(InstrumentActivityParametersStandby standbyParameters, Guid requestId, InstrumentActivityRequestResult result)
        {
            // Validation writes Success or Error into the result itself. The send runs only when
            // it reports valid parameters.
            if (CheckRequestParamsStartStandby(standbyParameters, result))
            {
                // Request the standby mode from the instrument.
                _instrumentInstantActivityStarter.StartStandby(requestId, standbyParameters);

                result.Result = InstrumentActivityRequestResult.ResultType.Success;
            }
        }

        private void SendRequestEnableStandby(InstrumentActivityParametersEnableStandby standbyParams, Guid requestId, InstrumentActivityRequestResult result)
        {
            _instrumentInstantActivityStarter.EnableStandby(requestId, standbyParams);
            result.Result = InstrumentActivityRequestResult.ResultType.Success;
        }


        /// <summary>
        /// Valid means non-null with Days of 0 or more. For Days = 3 the result becomes Success.
        /// For Days = -2 it becomes Error and the detailed text reads "Provided value: -2". For
        /// null the detailed text shows "No parameters are set." instead of a number.
        /// </summary>
        private static bool CheckRequestParamsStartStandby(InstrumentActivityParametersStandby standbyParameters, InstrumentActivityRequestResult result)
        {
            bool isParamsValid = (standbyParameters != null) && (standbyParameters.Days >= 0);
            if (isParamsValid)
            {
                result.Result = InstrumentActivityRequestResult.ResultType.Success;
            }
            else
            {
                string standbyDays = "No parameters are set.";
                if (standbyParameters != null)
                {
                    // Invariant culture keeps the number in the detailed text free of
                    // culture-specific formatting.
                    standbyDays = standbyParameters.Days.ToString(CultureInfo.InvariantCulture);
                }
                result.Result = InstrumentActivityRequestResult.ResultType.Error;
                result.ErrorText = "The input parameters are invalid. Please ensure that the standby interval is an integer above or equal to 0.";
                result.ErrorTextDetailed = string.Format(CultureInfo.CurrentCulture, "InstrumentActivityManager.CheckRequestParamsStartStandby: Bad parameters for standby mode. Provided value: {0}", standbyDays);
            }

            return isParamsValid;
        }

        #endregion
    }
}
