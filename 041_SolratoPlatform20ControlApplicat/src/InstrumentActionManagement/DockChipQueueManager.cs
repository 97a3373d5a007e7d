/*
 * Queue manager for a dock-chip request: it holds the dock parameters, checks new ones when a
 * queued request is completed, and passes them to the instrument when the activity starts.
 * CompleteQueuedInstrumentActivity may replace the constructor's parameters, so it must run before
 * StartInstrumentActivity for the new chip data to be used. Runtime and consumption come from the
 * injected provider. The method-run, temperature and callback getters return null because a dock
 * needs none of them.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.ApplicationManagement.InstrumentActionManagement
{
	public class DockChipQueueManager : IQueueManager
	{
		/// <summary>
		/// Not readonly: valid incoming parameters replace it in CompleteQueuedInstrumentActivity.
		/// </summary>
		private InstrumentActivityParametersDockChip _parameters;

		private readonly IRuntimeAndConsumptionProvider _runtimeAndConsumptionProvider;

		public DockChipQueueManager(InstrumentActivityParametersDockChip parameters, IRuntimeAndConsumptionProvider runtimeAndConsumptionProvider)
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
	        return null;
	    }

	    /// <summary>
	    /// Call driver to transition state of IControlSoftware, which updates state for all released queued items.
	    /// </summary>
	    /// <param name="instrument"></param>
	    /// <param name="requestId"></param>
        public void StartInstrumentActivity(IInstrumentActivityStarter instrument, Guid requestId)
		{
			// Uses whichever parameters are current, either the constructor's or those accepted by
			// the last successful CompleteQueuedInstrumentActivity.
			instrument.DockChip(requestId, _parameters);
		}


        public IMethodRunCallback GetMethodRunCallback()
        {
            return null;
        }

	    public InstrumentActivityRequestResult CompleteQueuedInstrumentActivity(IControlSoftware controlSoftware, IInstrumentActivityQueuedRequest listItem, object additionalParams, InstrumentActivityRequestResult result)
	    {
            try
            {
                // With no list item or no incoming parameters, the request is left as it came in
                // and only the error check below applies.
                if (listItem != null && additionalParams != null)
                {
                    if (controlSoftware.CurrentChip == null)
                    {
                        // A value of another type throws InvalidCastException, which the catch
                        // below turns into an error result.
                        var incomingParameters = (InstrumentActivityParametersDockChip)additionalParams;
                        // ChipType, ChipName and LotNumber must all be non-empty; otherwise
                        // nothing changes here and the result keeps its incoming value.
                        if (!string.IsNullOrEmpty(incomingParameters.ChipType) && !string.IsNullOrEmpty(incomingParameters.ChipName) && !string.IsNullOrEmpty(incomingParameters.LotNumber))
                        {
                            _parameters = incomingParameters;
                            listItem.State = InstrumentActivityRequestState.Running;
                            result.Result = InstrumentActivityRequestResult.ResultType.Success;
                        }
                    }
                    else
                    {
                        // Edge case 1579 - valid has to check before dock can be "overridden" by new info.
                        result.Result = InstrumentActivityRequestResult.ResultType.Error;
                        result.ErrorText = "Please un-dock the current chip before a new is docked.";
                        result.ErrorTextDetailed = "InstrumentActionManager.UpdateDockChip: Failed to dock a new chip since there is already a chip docked.";
                        return result;
                    }
                }

                // The missing-parameter text is written only when the result still carries Error,
                // meaning the caller passed it in as Error and no success branch above overwrote
                // it.
                if (result.Result == InstrumentActivityRequestResult.ResultType.Error)
                {
                    result.Result = InstrumentActivityRequestResult.ResultType.Error;
                    result.ErrorText = "Failed to dock chip. Please note that all parameters are required.";
                    result.ErrorTextDetailed = "InstrumentActionManager.UpdateDockChip: Failed to dock a new chip since there are missing mandatory parameters";
                }
            }
            catch (Exception e)
            {
                result.Result = InstrumentActivityRequestResult.ResultType.Error;
                result.ErrorText = "Failed to set the parameters for the dock chip action.";
                result.ErrorTextDetailed = string.Format(CultureInfo.CurrentCulture, "InstrumentActionManager.UpdateDockChip: Failed to convert or set the dock chip parameters. Details: {0}", e.Message);
            }

            return result;
        }

        /// <summary>
        /// Sets the runtime and consumption. For dock chip it's a constant value from control
        /// </summary>
        /// <param name="activity">The activity.</param>
        /// <param name="controlSoftware">The control software.</param>
        public void SetRuntimeAndConsumption(IInstrumentActivityQueuedRequest activity, IControlSoftware controlSoftware)
        {
            // Delegates to the provider chosen at construction.
            _runtimeAndConsumptionProvider.SetRuntimeAndConsumption(activity, controlSoftware);
        }
    }
}
