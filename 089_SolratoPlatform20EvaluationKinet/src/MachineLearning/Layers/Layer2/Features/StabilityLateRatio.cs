/*
 * Divides a curve's sample StabilityLate relative response by the series maximum, floored at 1. It
 * returns null when either value is missing.
 */
using System;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    /// <inheritdoc />
    internal class StabilityLateRatio : IFeature
    {
#region constants

        public const string NameConst = "Stability late vs max SL";

#endregion

        #region IFeature

        /// <inheritdoc />
        public string Name => NameConst;

#endregion
        
        /// <summary>
        /// Calculation
        /// </summary>
        public static double? Calculate(
            DataModels.CurveDataModel curveData,
            double? maxStabilityLateInSeries)
        {
            // This check comes first, so a missing maximum gives null even if the curve has a
            // response.
            if (!maxStabilityLateInSeries.HasValue)
                return null;

            double? stabilityLateRelResp = curveData.SampleReportPoints.StabilityLate.RelativeResponse;

            // A maximum of 60 with a response of 30 gives 0.5. A maximum of 0.4 becomes 1, leaving
            // the response of 30 unscaled.
            double normalizationFactor = Math.Max(1, maxStabilityLateInSeries.Value);

            return stabilityLateRelResp.HasValue ? stabilityLateRelResp.Value / normalizationFactor : null;
        }
    }
}
