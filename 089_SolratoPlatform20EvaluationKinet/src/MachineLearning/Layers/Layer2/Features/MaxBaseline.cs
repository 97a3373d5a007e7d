/*
 * Takes the Y values returned by CreateArrays when it is given bounds of negative infinity and 0f.
 * It finds the largest absolute value among them and divides that by a normalization factor. It
 * returns null when there are no such values or no factor.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    /// <inheritdoc />
    internal sealed class MaxBaseline : IFeature
    {
#region constants

        public const string NameConst = "Max response in baseline region";

#endregion

        #region IFeature

        /// <inheritdoc />
        public string Name => NameConst;

#endregion

        /// <summary>
        /// Calculation
        /// </summary>
        public static double? Calculate(double? normalizationFactor, DataModels.CurveDataModel curveData)
        {
            // The arrays come from CreateArrays on the curve's XyValues, called with
            // float.NegativeInfinity, 0f and false; only the Y values are kept.
            double[] baselineValues = curveData
                .XyValues.CreateArrays(float.NegativeInfinity, 0f, false)
                .YValues();

            if (!baselineValues.Any())
                return null;

            // The maximum is taken over magnitudes, so values of -7 and 3 give 7.
            double maxBaseline = baselineValues.Max(Math.Abs);

            // The factor is not floored, so 0 gives infinity.
            return normalizationFactor == null ? null : maxBaseline / normalizationFactor.Value; 
        }
    }
}
