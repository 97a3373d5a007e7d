/*
 * Builds a per-curve value: the sample StabilityLate response minus the association increase,
 * which is BindingLate minus BindingEarly clamped at zero. It passes that selector, the curve key
 * and a normalization factor to the series' CalculateDifference. Any missing response makes the
 * selector return null for that curve.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    /// <inheritdoc />
    internal class StabilityLateRelativeAssociationIncrease : IFeature
    {
#region constants

        public const string NameConst = "Stability late relative association increase";

#endregion

        #region IFeature

        /// <inheritdoc />
        public string Name => NameConst;

#endregion

        /// <summary>
        /// Selector is applied by CalculateDifference to the curves it chooses, not only the one
        /// identified by the key.
        /// </summary>
        static double? Selector(CurveDataModel c)
        {
            double? bindingLateRelResp = c.SampleReportPoints.BindingLate.RelativeResponse;
            double? bindingEarlyRelResp = c.SampleReportPoints.BindingEarly.RelativeResponse;
            // Both binding responses are needed, because the increase is their difference.
            if (!bindingLateRelResp.HasValue || !bindingEarlyRelResp.HasValue)
                return null;

            const double minBindingIncrease = 0; // for max calc, minimum value must be double zero
            // A BindingLate of 50 with a BindingEarly of 30 gives 20. A BindingLate of 20 with a
            // BindingEarly of 30 clamps to 0 instead of -10.
            double associationIncrease = Math.Max(
                minBindingIncrease, bindingLateRelResp.Value - bindingEarlyRelResp.Value);

            double? stabilityLateRelResp = c.SampleReportPoints.StabilityLate.RelativeResponse;

            // With an increase of 20 and a StabilityLate of 70, the result is 50. A zero increase
            // leaves StabilityLate unchanged.
            return stabilityLateRelResp.HasValue
                ? stabilityLateRelResp.Value - associationIncrease
                : null;
        }

        public static double? Calculate(
            SeriesDataModel seriesData,
            IKey curveKey,
            double? responseNormalizationFactor)
        {
            // Normalization and the series comparison are left entirely to CalculateDifference.
            return seriesData.CalculateDifference(curveKey, Selector, responseNormalizationFactor);
        }
    }
}
