/*
 * Computes the curve-exclusion feature "amplitude divided by expected Rmax" by passing the
 * amplitude as numerator and expected Rmax as denominator to MathProvider.Divide.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    internal sealed class AffinityAmplitudeByExpectedRmaxForCE : IFeature
    {
        public const string NameConst = "Max - min affinity range / Expected Rmax";

        public string Name => NameConst;

        /// <summary>
        /// Argument order is reversed relative to the division: the second parameter is the
        /// numerator.
        /// </summary>
        public static double? Calculate(double? expectedRmax, double? amplitudeRelResp) =>
            MathProvider.Divide(amplitudeRelResp, expectedRmax);
    }
}
