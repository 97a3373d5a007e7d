/*
 * Acts as the queue manager for a tool-driver activity, starting the instrument with a ready-made
 * method-run parameter set. Unlike the method-run manager it has no completion step:
 * CompleteQueuedInstrumentActivity returns the result it receives untouched and does not change
 * the queued item's state.
 */
using System;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.ApplicationManagement.InstrumentActionManagement
{
    public class ToolDriverQueueManager : IQueueManager
    {
        private readonly InstrumentActivityParametersMethodRun _parameters;
        private readonly IRuntimeAndConsumptionProvider _runtimeAndConsumptionProvider;

        public ToolDriverQueueManager(InstrumentActivityParametersMethodRun parameters, IRuntimeAndConsumptionProvider runtimeAndConsumptionProvider)
        {
            _parameters = parameters;
            _runtimeAndConsumptionProvider = runtimeAndConsumptionProvider;
        }

        public InstrumentActivityParametersMethodRun GetInstrumentActivityParametersMethodRun()
        {
            return _parameters;
        }

        public InstrumentActivityParametersSetTemperature GetSetTemperatureParameters()
        {
            // Null, because no set-temperature step belongs to this activity.
            return null;
        }

        public void StartInstrumentActivity(IInstrumentActivityStarter instrument, Guid requestId)
        {
            instrument.StartMethod(requestId, _parameters);
        }

        public IMethodRunCallback GetMethodRunCallback()
        {
            // Null when no parameters were supplied.
            return _parameters?.Callback;
        }

        public InstrumentActivityRequestResult CompleteQueuedInstrumentActivity(IControlSoftware controlSoftware, IInstrumentActivityQueuedRequest listItem, object additionalParams, InstrumentActivityRequestResult result)
        {
            // No post processing needed
            return result;
        }

        public void SetRuntimeAndConsumption(IInstrumentActivityQueuedRequest activity, IControlSoftware controlSoftware)
        {
            // Runtime and consumption come entirely from the injected provider.
            _runtimeAndConsumptionProvider.SetRuntimeAndConsumption(activity, controlSoftware);
        }
    }
}
