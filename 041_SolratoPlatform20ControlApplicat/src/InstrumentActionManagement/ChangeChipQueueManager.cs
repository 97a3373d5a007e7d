/*
 * Forwards each IQueueManager call, unchanged, to the queue manager given to its constructor and
 * returns that manager's result, so it adds no state or behaviour of its own. Code that expects a
 * separate queue manager can be handed this wrapper and still work through the existing manager.
 */
using System;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.ApplicationManagement.InstrumentActionManagement
{
    /// <summary>
    /// Wrapper instumentActivityManager for "Change chip" in MethodRunDashboardPM
    /// </summary>
    public class ChangeChipQueueManager : IQueueManager
    {
        /// <summary>
        /// The wrapped manager. Every member goes through it. The constructor stores it as given,
        /// so a null argument only fails when a member is first called.
        /// </summary>
        private readonly IQueueManager _currentQueueManager;

        public ChangeChipQueueManager(IQueueManager currentQueueManager)
        {
            _currentQueueManager = currentQueueManager;
        }

        public InstrumentActivityParametersMethodRun GetInstrumentActivityParametersMethodRun()
        {
            // pass only current method
            return _currentQueueManager.GetInstrumentActivityParametersMethodRun();
        }

        public InstrumentActivityParametersSetTemperature GetSetTemperatureParameters() 
        {
            // pass only current method
            return _currentQueueManager.GetSetTemperatureParameters();

        }

        public void StartInstrumentActivity(IInstrumentActivityStarter instrument, Guid requestId)
        {
            // pass only current method
            _currentQueueManager.StartInstrumentActivity(instrument, requestId);
        }

        public IMethodRunCallback GetMethodRunCallback()
        {
            // Returns the wrapped manager's callback object itself, so events raised on it reach
            // whatever handlers that manager already feeds.
            return _currentQueueManager.GetMethodRunCallback();
        }

        public InstrumentActivityRequestResult CompleteQueuedInstrumentActivity(IControlSoftware controlSoftware, IInstrumentActivityQueuedRequest listItem, Object additionalParams, InstrumentActivityRequestResult result)
        {
            // pass only current method
            return _currentQueueManager.CompleteQueuedInstrumentActivity(controlSoftware,listItem,additionalParams,result);
        }

        public void SetRuntimeAndConsumption(IInstrumentActivityQueuedRequest activity, IControlSoftware controlSoftware)
        {
            // Writes runtime and consumption onto the activity exactly as the wrapped manager
            // does. This class keeps no provider of its own.
            _currentQueueManager.SetRuntimeAndConsumption(activity, controlSoftware);
        }
    }
}
