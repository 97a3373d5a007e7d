/*
 * Acts as the queue manager for an ordinary method run, built around one QueueRunMethodParameters
 * instance. The instrument is started with those parameters, the run's callback is read from them,
 * and runtime and consumption are delegated to the injected provider.
 * CompleteQueuedInstrumentActivity supplies the rack and tray selection, copies it into the
 * parameters, and only then marks the queued item ReadyToBeSent. This kind of run has no
 * set-temperature parameters, so that getter returns null.
 */
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.Control.ApplicationManagement.InstrumentActionManagement
{
    public class MethodRunQueueManager : IQueueManager
    {
        private readonly QueueRunMethodParameters _parameters;
        private readonly IRuntimeAndConsumptionProvider _runtimeAndConsumptionProvider;

        public MethodRunQueueManager(QueueRunMethodParameters parameters, IRuntimeAndConsumptionProvider runtimeAndConsumptionProvider)
        {
            _parameters = parameters;
            _runtimeAndConsumptionProvider = runtimeAndConsumptionProvider;
        }

        public InstrumentActivityParametersMethodRun GetInstrumentActivityParametersMethodRun()
        {
            return _parameters;
        }

        /// <summary>
        /// Always null, because a method run carries no separate set-temperature step.
        /// </summary>
        public InstrumentActivityParametersSetTemperature GetSetTemperatureParameters()
        {
            return null;
        }

        public void StartInstrumentActivity(IInstrumentActivityStarter instrument, Guid requestId)
        {
            instrument.StartMethod(requestId, _parameters);
        }

        public IMethodRunCallback GetMethodRunCallback()
        {
            // Yields null instead of throwing when no parameters were given.
            return ((InstrumentActivityParametersMethodRun)_parameters)?.Callback;
        }

        /// <summary>
        /// Success requires a non-null list item, non-null parameters, and additionalParams that is
        /// a List&lt;IRackTray&gt;. An array of trays or any other type leaves the result as it
        /// came in.
        /// </summary>
        public InstrumentActivityRequestResult CompleteQueuedInstrumentActivity(IControlSoftware controlSoftware, IInstrumentActivityQueuedRequest listItem, Object additionalParams, InstrumentActivityRequestResult result)
        {
            try
            {
                // Update the tray/rack positions to match the available tray/rack
                if (listItem != null && additionalParams != null)
                {
                    // Paranoid check to avoid _parameters is null caused by timing bug
                    QueueRunMethodParameters parameters = _parameters;
                    if (parameters != null)
                    {
                        if (additionalParams is List<IRackTray> rackTrays)
                        {
                            // The parameters receive a new list holding each tray's Clone() result
                            // rather than the caller's list or tray objects.
                            parameters.SetRackTrays(rackTrays.Select((IRackTray rackTray) => { return rackTray.Clone(); })
                            .ToList());
                            // The item becomes ReadyToBeSent only after its trays are set, so it is never
                            // queued without a tray selection.
                            listItem.State = InstrumentActivityRequestState.ReadyToBeSent;
                            result.Result = InstrumentActivityRequestResult.ResultType.Success;
                        }
                    }
                }
                // The error texts are written only if the result still says Error, so the method
                // depends on the caller passing a result that starts as Error. A result already
                // marked Success comes back unchanged even when no trays were set.
                if (result.Result == InstrumentActivityRequestResult.ResultType.Error)
                {
                    // Missing mandatory updated parameters, return error
                    result.Result = InstrumentActivityRequestResult.ResultType.Error;
                    result.ErrorText = "Failed to update method run. Please note that a valid tray selection is required.";
                    result.ErrorTextDetailed = "InstrumentActionManager.UpdateMethodRun: Failed to update method run since there are missing mandatory parameters.";
                }
            }
            catch (Exception e)
            {
                // An exception from cloning or setting the trays lands here and replaces any error
                // text with a conversion message. The list item's state has not been changed at
                // that point.
                result.Result = InstrumentActivityRequestResult.ResultType.Error;
                result.ErrorText = "Failed to set the tray position selection for this method run.";
                result.ErrorTextDetailed = String.Format(CultureInfo.CurrentCulture, "InstrumentActionManager.UpdateMethodRun: Failed to convert or set the method parameters. Details: {0}", e.Message);
            }

            return result;
        }

        public void SetRuntimeAndConsumption(IInstrumentActivityQueuedRequest activity, IControlSoftware controlSoftware)
        {
            _runtimeAndConsumptionProvider.SetRuntimeAndConsumption(activity, controlSoftware);
        }
    }
}
