/*
 * Evaluates a curve's affinity fit at the curve's affinity point concentration. It measures how
 * far the measured response is from that fitted value, scaled by the expected Rmax. Each missing
 * prerequisite returns null.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    /// <inheritdoc />
    internal sealed class ContinuousOrderPredictionError : IFeature
    {
#region constants

        public const string NameConst = "Prediction error using continuous order penalty";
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
            DataModels.CurveDataModel curveData,
            double? expectedRmax)
        {
            // This check runs first, so a missing expected Rmax gives null before the map is
            // touched.
            if (!expectedRmax.HasValue)
                return null;

            // Unlike the chi² feature, fitMap is not null-checked here, so callers must pass a
            // map.
            if (!fitMap.TryGetValue(curveData.CurveKey, out FitModelAffinity fitData) 
                || !fitData.Results.IsValid)
            {
                return null;
            }
            // The type pattern fails for a null AffinityPoint, returning null.
            if (!(curveData.AffinityPoint is Settings.AffinityPoint affinityPoint))
                return null;

            var xinput = new double[] { affinityPoint.MolarConcentration };
            // A one-element input array is passed, so only index 0 of the result is used.
            double[] fittedResonseAtAffPoint = fitData.CreateYArray(xinput);
            if (fittedResonseAtAffPoint == null)
                return null;

            // A response of 50 against a fitted 45 with an Rmax of 200 gives 5 / 200 = 0.025. With
            // an Rmax of 0.5, the divisor floors at 1, giving 5.
            return Math.Abs(affinityPoint.Response - fittedResonseAtAffPoint[0])/Math.Max(1, expectedRmax.Value);
        }
    }
}
