/*
 * Queue manager for a set-analysis-temperature request: it keeps a temperature parameter object,
 * fills its Temperature from the value given when the queued request is completed, and passes that
 * object to the instrument when the activity starts. GetSetTemperatureParameters exposes the same
 * object, which SetTrayTemperatureQueueManager uses when it overrides StartInstrumentActivity.
 * Runtime and consumption are delegated to the injected provider.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.ApplicationManagement.InstrumentActionManagement
{
    public class SetAnalysisTemperatureQueueManager : IQueueManager
    {
        private InstrumentActivityParametersSetTemperature _parameters;

        private readonly IRuntimeAndConsumptionProvider _runtimeAndConsumptionProvider;

        public SetAnalysisTemperatureQueueManager(InstrumentActivityParametersSetTemperature parameters, IRuntimeAndConsumptionProvider runtimeAndConsumptionProvider)
        {
            _parameters = parameters;
            _runtimeAndConsumptionProvider = runtimeAndConsumptionProvider;
        }

        public InstrumentActivityParametersMethodRun GetInstrumentActivityParametersMethodRun()
        {
            return null;
        }

	    public InstrumentActivityParametersSetTemperature GetSetTemperatureParameters()
	    {
	        return _parameters;
	    }

	    /// <summary>
        /// Call driver to transition state of IControlSoftware, which updates state for all released queued items.
        /// </summary>
        /// <param name="instrument"></param>
        /// <param name="requestId"></param>
        public virtual void StartInstrumentActivity(IInstrumentActivityStarter instrument, Guid requestId)
        {
            // Sends the stored parameters, which hold the last completed temperature.
            instrument.SetAnalysisTemperature(requestId, _parameters);
        }

        public IMethodRunCallback GetMethodRunCallback()
        {
            return null;
        }

        public InstrumentActivityRequestResult CompleteQueuedInstrumentActivity(IControlSoftware controlSoftware, IInstrumentActivityQueuedRequest listItem, object additionalParams, InstrumentActivityRequestResult result)
        {
            try
            {
                // Without a list item or a value, the result is left as passed in and only the
                // error check below applies.
                if (listItem != null && additionalParams != null)
                {
                    // The constructor may be given null, so the parameter object is created on the
                    // first completion.
                    if (_parameters == null)
                    {
                        _parameters = new InstrumentActivityParametersSetTemperature();
                    }

                    // Unboxing needs exactly a boxed int; a boxed long, double or string throws
                    // InvalidCastException, and the catch below reports an error. For example, 25
                    // works but 25.0 does not.
                    var incomingTemperature = (int)additionalParams;
                    // Only Temperature is set here; the rest of the parameter object is left as it
                    // was.
                    _parameters.Temperature = incomingTemperature;
                    listItem.State = InstrumentActivityRequestState.Running;
                    result.Result = InstrumentActivityRequestResult.ResultType.Success;
                }

                // The missing-temperature text is added only when the caller's result already
                // carried Error and the branch above did not overwrite it.
                if (result.Result == InstrumentActivityRequestResult.ResultType.Error)
                {
                    result.Result = InstrumentActivityRequestResult.ResultType.Error;
                    result.ErrorText = "Failed to update temperature change. Please note that a valid temperature is required.";
                    result.ErrorTextDetailed = "InstrumentActionManager.UpdateSetTemperature: Failed to update temperature change since there are missing mandatory parameters.";
                }
            }
            catch (Exception e)
            {
                result.Result = InstrumentActivityRequestResult.ResultType.Error;
                result.ErrorText = "Failed to set the temperature for this action.";
                result.ErrorTextDetailed = string.Format(CultureInfo.CurrentCulture, "InstrumentActionManager.UpdateSetTemperature: Failed to convert or set the temperature parameter. Details: {0}", e.Message);
            }

            return result;
        }

        /// <summary>
        /// Sets the runtime and consumption. For set analysis temperature and set tray temperature
        /// it's a constant value from control
        /// </summary>
        /// <param name="activity">The activity.</param>
        /// <param name="controlSoftware">The control software.</param>
        public void SetRuntimeAndConsumption(IInstrumentActivityQueuedRequest activity, IControlSoftware controlSoftware)
        {
            // The provider decides the estimates, and this class adds nothing to them.
            _runtimeAndConsumptionProvider.SetRuntimeAndConsumption(activity, controlSoftware);
        }
    }
}
