/*
 * Looks up one curve's affinity fit by key and divides its Chi2 by the square of a caller-supplied
 * affinity range response. Every missing or unusable input gives null rather than a number. These
 * inputs are the map, the key, a valid fit and a non-zero range.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    /// <inheritdoc />
    internal sealed class ContinuousOrderChi2ByMaxAffinityRange2 : IFeature
    {
#region constants

        public const string NameConst = "Chi² / (Max affinity range - min affinity range)² using continuous order penalty";
        #endregion

        #region IFeature

        /// <inheritdoc />
        public string Name => NameConst;

#endregion

        /// <summary>
        /// Calculation
        /// </summary>
        public static double? Calculate(
            IReadOnlyDictionary<IKey, FitModelAffinity> fitMap,
            double? maxAffinityRangeRelResp,
            IKey curveKey)
        {
            // double.Epsilon is the smallest positive double, so this test rejects only zero and
            // subnormal ranges. A negative range passes, and squaring makes its sign irrelevant.
            // The checks short-circuit in order, so fitData is only read after TryGetValue
            // succeeds.
            if (fitMap == null
                || !fitMap.TryGetValue(curveKey, out FitModelAffinity fitData)
                || !fitData.Results.IsValid
                || !maxAffinityRangeRelResp.HasValue 
                || Math.Abs(maxAffinityRangeRelResp.Value) < double.Epsilon)
            {
                // default of double? is null.
                return default;
            }

            double chi2 = fitData.Results.Chi2;
            // This is the range squared, despite the variable name. A Chi2 of 8 and a range of 2
            // give 8 / 4 = 2.
            double geometricMeanAffinityRelResp = maxAffinityRangeRelResp!.Value * maxAffinityRangeRelResp!.Value;
            return chi2 / geometricMeanAffinityRelResp;
        }
    }
}
