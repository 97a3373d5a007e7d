/*
 * Turns the slopes of a set of association linear fits into one scaled value. Fits without a slope
 * are dropped, and the remaining slopes are passed to MathProvider.CalculateMedian. That result is
 * then divided by the amplitude argument. It returns null when no slope is present or when the
 * amplitude is missing.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    /// <inheritdoc />
    internal class AssocLinearMedianSlope : IFeature
    {
#region constants

        public const string NameConst = "Median slope based on association linear fit";

#endregion

        #region IFeature

        /// <inheritdoc />
        public string Name => NameConst;

#endregion

        /// <summary>
        /// Calculation
        /// </summary>
        public static double? Calculate(
          IReadOnlyList<AssociationLinearFitResults> assocLinearFitResultsList,
          double? maxLimitedToExpectedRmaxAmplitude)
        {
            // Fits whose Slope has no value are filtered out first, so the null-forgiving Value
            // read cannot fail.
            double[] slopes = assocLinearFitResultsList
                .Where(a => a.Slope.HasValue)
                .Select(a => a.Slope!.Value)
                .ToArray();

            // The empty check comes before the amplitude check, so no slopes gives null whatever
            // the amplitude is.
            if (!slopes.Any())
                return null;

            double medianFitSlope = MathProvider.CalculateMedian(slopes);

            // If CalculateMedian yields 4 and the amplitude is 2, the result is 2. An amplitude of
            // 0 gives infinity or NaN under double division.
            return !maxLimitedToExpectedRmaxAmplitude.HasValue ? null : medianFitSlope / maxLimitedToExpectedRmaxAmplitude.Value;
        }
    }
}
