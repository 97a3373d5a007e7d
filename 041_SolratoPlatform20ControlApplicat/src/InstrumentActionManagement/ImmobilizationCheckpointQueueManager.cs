/*
 * Queue manager for an immobilization checkpoint: CompleteQueuedInstrumentActivity marks the
 * request Running and stores the incoming parameters, and StartInstrumentActivity later passes
 * them to the instrument. The order matters, since starting before completion throws.
 */
using System;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.ApplicationManagement.InstrumentActionManagement
{
    public class ImmobilizationCheckpointQueueManager : IQueueManager
    {
        private InstrumentActivityParametersImmobilizationCheckpoint _parameters;

        /// <inheritdoc />
        public void StartInstrumentActivity(IInstrumentActivityStarter instrument, Guid requestId)
        {
            // This is null before completion, and also after a completion that received null
            // parameters.
            if (_parameters == null)
            {
                throw new InvalidOperationException("The parameters field is null. CompleteQueuedInstrumentAction must be called first.");
            }

            instrument.StartImmobilizationCheckpoint(requestId, _parameters);
        }

        /// <inheritdoc />
        public IMethodRunCallback GetMethodRunCallback()
        {
            // No callback, temperature or method-run parameters apply to this activity.
            return null;
        }

        /// <inheritdoc />
        public InstrumentActivityParametersSetTemperature GetSetTemperatureParameters()
        {
            return null;
        }

        /// <inheritdoc />
        public InstrumentActivityParametersMethodRun GetInstrumentActivityParametersMethodRun()
        {
            return null;
        }

        /// <inheritdoc />
        /// <remarks>
        /// The immobilization checkpoint queue manager doesn't need to do any modificaitons to the queued request so just pass it straight through.
        /// </remarks>
        public InstrumentActivityRequestResult CompleteQueuedInstrumentActivity(IControlSoftware controlSoftware, IInstrumentActivityQueuedRequest listItem, object additionalParams, InstrumentActivityRequestResult result)
        {
            // listItem must not be null, because its State is set with no check.
            listItem.State = InstrumentActivityRequestState.Running;
            // The value is not checked; a value of another type throws InvalidCastException out of
            // this method.
            _parameters = (InstrumentActivityParametersImmobilizationCheckpoint)additionalParams;
            // Returns a fresh success result carrying the request id, and the result argument
            // passed in is ignored.
            return new InstrumentActivityRequestResult { RequestId = listItem.RequestId, Result = InstrumentActivityRequestResult.ResultType.Success };
        }

        /// <inheritdoc />
        public void SetRuntimeAndConsumption(IInstrumentActivityQueuedRequest activity, IControlSoftware controlSoftware)
        {
        }
    }
}
