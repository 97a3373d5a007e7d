using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Defines = Solrato.Platform20.Control.Interfaces.Defines;
using System;

namespace Solrato.Platform20.Control.ApplicationManagement.InstrumentActionManagement
{
    /// <summary>
    /// Any IQueueManager can use an IRuntimeAndConsumptionProvider to set the RuntimeAndConsumption 
    /// in the IQueuedInstrumentActivityRequest. Different runtime providers are used to account
    /// for different methods of calculating the values.
    /// </summary>
    public class RuntimeAndConsumptionDefaultProvider : IRuntimeAndConsumptionProvider
    {
        /// <inheritdoc />
        public void SetRuntimeAndConsumption(IInstrumentActivityQueuedRequest activity, IControlSoftware controlSoftware)
        {
        }
    }

    /// <summary>
    /// Calculates the runtime and buffer consumption based on the MDL method.
    /// </summary>
    public class RuntimeAndConsumptionMethodRunProvider : IRuntimeAndConsumptionProvider
    {
        /// <summary>
        /// This is (50uL * 2) * 1 seconds based on tray and needle offset by half a well by the instrument after no movement for > 1 second.
        /// </summary>
        private const int BufferDeadVolumeMicroLiter = 100000;

        /// <summary>
        /// Corresponds to Buffer dead volume.
        /// </summary>
        private const int WaterDeadVolumeMicroLiter = 100000;

        /// <summary>
        /// Amount to nearest tenth of a mL.
        /// </summary>
        private const int RoundingFactorToClosestHundredMilliliter = 100000;

        /// <inheritdoc />
        public void SetRuntimeAndConsumption(IInstrumentActivityQueuedRequest activity, IControlSoftware controlSoftware)
        {
            // Leaves the estimates untouched when there is no activity or no estimator available.
            if (activity == null || controlSoftware?.RuntimeAndConsumption == null)
            {
                return;
            }

            var paramsMethodRun = activity.QueueManager.GetInstrumentActivityParametersMethodRun();
            // Only method runs that carry an MDL method get estimates; every other activity
            // returns here.
            if (paramsMethodRun?.MdlMethod == null)
            {
                return;
            }

            // The prerun setup uses this activity's default buffer position, so buffer estimates
            // follow that position.
            var mdlPrerun = new MdlPrerunSetup(controlSoftware.GetDefaultBufferPositionForActivity(activity.RequestId));
            activity.RuntimeAndConsumptionEstimates = controlSoftware.RuntimeAndConsumption.GetMethodEstimates(paramsMethodRun.MdlMethod, mdlPrerun);

            // Buffer and water should always be rounded to nearest tenth of a mL and have a dead volume of 100uL added.
            var trueBufferValue = activity.RuntimeAndConsumptionEstimates.BufferVolume;
            var trueWaterValue = activity.RuntimeAndConsumptionEstimates.WaterVolume;
            // Adds the dead volume and then rounds up to the next multiple of the factor. Example:
            // a true value of 250000 plus 100000 gives 350000, which rounds up to 400000; a true
            // value of 0 gives 100000.
            activity.RuntimeAndConsumptionEstimates.BufferVolume = (int)(Math.Ceiling(((BufferDeadVolumeMicroLiter + trueBufferValue) / (double)RoundingFactorToClosestHundredMilliliter)) * RoundingFactorToClosestHundredMilliliter);
            activity.RuntimeAndConsumptionEstimates.WaterVolume = (int)(Math.Ceiling(((WaterDeadVolumeMicroLiter + trueWaterValue) / (double)RoundingFactorToClosestHundredMilliliter)) * RoundingFactorToClosestHundredMilliliter);

            // S1 volume is sometimes set in the MethodModel within the queue item.  
            if (paramsMethodRun.MethodModel is Method method)
            {
                // When a Method model is present, its S1 volume replaces the reagent estimate;
                // otherwise the estimator's value stays.
                activity.RuntimeAndConsumptionEstimates.ReagentVolume = method.S1Volume();
            }
        }
    }

    /// <summary>
    /// Calculates the runtime and buffer consumption based on queued tool pdf driver method.
    /// </summary>
    public class RuntimeAndConsumptionToolDriverProvider : IRuntimeAndConsumptionProvider
    {
        /// <inheritdoc />
        public void SetRuntimeAndConsumption(IInstrumentActivityQueuedRequest activity, IControlSoftware controlSoftware)
        {
            if (controlSoftware == null || activity == null || controlSoftware.RuntimeAndConsumption == null)
            {
                return;
            }

            // Only multi-step requests with a driver callback get a runtime estimate; for anything
            // else this does nothing.
            var multiStepActivity = activity as InstrumentActivityQueuedRequestMultiStep;
            if (multiStepActivity?.MultiStepDriverCallback != null)
            {
                multiStepActivity.RuntimeAndConsumptionEstimates.RuntimePredictor = multiStepActivity.MultiStepDriverCallback.EstimatedTimeOfAllRunSteps(activity.RequestId);
            }
        }
    }

    /// <summary>
    /// Calculates the runtime and buffer consumption based on queued chip change method.
    /// </summary>
    /// <remarks>
    /// There are three conditions to account for, based on state of the Queued request:
    /// 1. Not doing anything (e.g. should treat as docking)
    /// 2. Undocking
    /// 3. Docking
    /// </remarks>
    public class RuntimeAndConsumptionChipChangeProvider : IRuntimeAndConsumptionProvider
    {
        /// <inheritdoc />
        public void SetRuntimeAndConsumption(IInstrumentActivityQueuedRequest activity, IControlSoftware controlSoftware)
        {
            if (controlSoftware == null || activity == null || controlSoftware.RuntimeAndConsumption == null)
            {
                return;
            }

            // Changing chip when undocked.
            if (controlSoftware.ChipState == Defines.ChipState.Undocked)
            {
                var dockEstimates = controlSoftware.RuntimeAndConsumption.GetDockEstimates();
                var undockEstimates = controlSoftware.RuntimeAndConsumption.GetUndockEstimates();

                // Add the run-times of un-dock and dock together
                activity.RuntimeAndConsumptionEstimates.Runtime = dockEstimates.Runtime + undockEstimates.Runtime;
            }
        }
    }

    /// <summary>
    /// Calculates the runtime for queued set analysis temperature method.
    /// </summary>
    public class RuntimeAndConsumptionSetAnalysisTemperatureProvider : IRuntimeAndConsumptionProvider
    {
        /// <inheritdoc />
        public void SetRuntimeAndConsumption(IInstrumentActivityQueuedRequest activity, IControlSoftware controlSoftware)
        {
            if (activity == null || controlSoftware?.RuntimeAndConsumption == null)
            {
                return;
            }

            activity.RuntimeAndConsumptionEstimates = controlSoftware.RuntimeAndConsumption.GetSetAnalysisTemperatureEstimates();
        }
    }

    /// <summary>
    /// Calculates the runtime for queued set tray temperature method.
    /// </summary>
    public class RuntimeAndConsumptionSetTrayTemperatureProvider : IRuntimeAndConsumptionProvider
    {
        /// <inheritdoc />
        public void SetRuntimeAndConsumption(IInstrumentActivityQueuedRequest activity, IControlSoftware controlSoftware)
        {
            if (activity == null || controlSoftware?.RuntimeAndConsumption == null)
            {
                return;
            }

            activity.RuntimeAndConsumptionEstimates = controlSoftware.RuntimeAndConsumption.GetSetTrayTemperatureEstimates();
        }
    }

    /// <summary>
    /// Calculates the runtime and buffer consumption for set buffer position.
    /// </summary>
    public class RuntimeAndConsumptionChangeBufferProvider : IRuntimeAndConsumptionProvider
    {
        /// <inheritdoc />
        public void SetRuntimeAndConsumption(IInstrumentActivityQueuedRequest activity, IControlSoftware controlSoftware)
        {
            if (activity == null || controlSoftware?.RuntimeAndConsumption == null)
            {
                return;
            }

            activity.RuntimeAndConsumptionEstimates = controlSoftware.RuntimeAndConsumption.GetChangeBufferPositionEstimates();
        }
    }
}
