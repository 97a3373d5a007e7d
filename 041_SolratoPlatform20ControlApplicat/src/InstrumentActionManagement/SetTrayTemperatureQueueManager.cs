namespace Solrato.Platform20.Control.ApplicationManagement.InstrumentActionManagement
{
    using System;
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

    /// <summary>
    /// Set the tray temperature.
    /// </summary>
    /// <remarks>This queue manager exists separately from set analysis temperature as they can be triggered by the
    /// same request 5005 and retain different behaviour</remarks>
    public class SetTrayTemperatureQueueManager : SetAnalysisTemperatureQueueManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetTrayTemperatureQueueManager"/> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="runtimeAndConsumptionProvider">The runtime and consumption provider.</param>
        public SetTrayTemperatureQueueManager(InstrumentActivityParametersSetTemperature parameters, IRuntimeAndConsumptionProvider runtimeAndConsumptionProvider) : base(parameters, runtimeAndConsumptionProvider)
        {
        }

        /// <summary>
        /// Starts the instrument activity.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="requestId">The request Id.</param>
        public override void StartInstrumentActivity(IInstrumentActivityStarter instrument, Guid requestId)
        {
            // Reads through the getter so it uses the temperature written by the inherited
            // CompleteQueuedInstrumentActivity.
            instrument.SetTrayTemperature(requestId, this.GetSetTemperatureParameters());
        }


    }
}
