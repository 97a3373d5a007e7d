/*
 * Divides a curve's sample StabilityLate relative response by its StabilityEarly response floored
 * at 1, returning null if either response is missing.
 */
using System;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    /// <inheritdoc />
    internal class StabilityLateRelToStabilityEarly : IFeature
    {
#region constants

        public const string NameConst = "Stability late rel to stability early";

#endregion

        #region IFeature

        /// <inheritdoc />
        public string Name => NameConst;

#endregion

        /// <summary>
        /// Calculation
        /// </summary>
        public static double? Calculate(DataModels.CurveDataModel curveData)
        {
            double? stabilityLateRelResp = curveData.SampleReportPoints.StabilityLate.RelativeResponse;
            if (!stabilityLateRelResp.HasValue)
                return null;

            double? stabilityEarlyRelResp = curveData.SampleReportPoints.StabilityEarly.RelativeResponse;
            if (!stabilityEarlyRelResp.HasValue)
                return null;

            // A late value of 20 with an early value of 10 gives 2. An early value of 0.5, 0 or a
            // negative number is raised to 1, giving 20, which avoids division by zero and sign
            // flips.
            return stabilityLateRelResp.Value / Math.Max(1, stabilityEarlyRelResp.Value);
        }
    }
}
