using System;
using System.Linq;
namespace Solrato.Platform20.Control.ApplicationManagement.InstrumentActionManagement
{
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

    /// <summary>
    /// Queue manager for undocking; it needs no parameters, so every parameter and callback getter
    /// returns null.
    /// </summary>
    public class UnDockChipQueueManager : IQueueManager
    {
        private readonly IRuntimeAndConsumptionProvider _runtimeAndConsumptionProvider;
        public UnDockChipQueueManager(IRuntimeAndConsumptionProvider runtimeAndConsumptionProvider)
        {
            _runtimeAndConsumptionProvider = runtimeAndConsumptionProvider;
        }


        public InstrumentActivityParametersMethodRun GetInstrumentActivityParametersMethodRun()
        {
            return null;
        }

        public InstrumentActivityParametersSetTemperature GetSetTemperatureParameters()
        {
            return null;
        }

        /// <summary>
        /// Call driver to transition state of IControlSoftware, which updates state for all released queued items.
        /// </summary>
        /// <param name="instrument"></param>
        /// <param name="requestId"></param>
        public void StartInstrumentActivity(IInstrumentActivityStarter instrument, Guid requestId)
        {
            // Only the request id is passed, because undocking takes no parameters.
            instrument.UndockChip(requestId);
        }

        public IMethodRunCallback GetMethodRunCallback()
        {
            return null;
        }

        /// <summary>
        /// Always accepts the request: additionalParams is ignored and no chip-state check is made
        /// here.
        /// </summary>
        public InstrumentActivityRequestResult CompleteQueuedInstrumentActivity(IControlSoftware controlSoftware, IInstrumentActivityQueuedRequest listItem, object additionalParams, InstrumentActivityRequestResult result)
        {
            result.Result = InstrumentActivityRequestResult.ResultType.Success;
            // listItem is used without a null check, so a null item throws a
            // NullReferenceException to the caller.
            listItem.State = InstrumentActivityRequestState.Running;

            return result;
        }

        /// <summary>
        /// Sets the runtime and consumption. For dock chip it's a constant value from control
        /// </summary>
        /// <param name="activity">The activity.</param>
        /// <param name="controlSoftware">The control software.</param>
        public void SetRuntimeAndConsumption(IInstrumentActivityQueuedRequest activity, IControlSoftware controlSoftware)
        {
            // Estimates come only from the injected provider, so the figures depend on which
            // provider was chosen at construction.
            _runtimeAndConsumptionProvider.SetRuntimeAndConsumption(activity, controlSoftware);
        }
    }
}
