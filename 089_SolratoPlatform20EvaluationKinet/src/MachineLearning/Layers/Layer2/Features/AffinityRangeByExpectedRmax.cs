/*
 * Computes the affinity point's response relative to the expected Rmax, giving null when either
 * value is missing or the denominator is zero.
 */
using System;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    internal sealed class AffinityRangeByExpectedRmax : IFeature
    {
        public const string NameConst = "Affinity range / Expected Rmax";

        public string Name => NameConst;

        public static double? Calculate(AffinityPoint affinityPoint, double? expectedRmax)
        {
            // double.Epsilon is the smallest positive double, so this rejects only exact zero; for
            // example, response 30 with Rmax 60 gives 0.5.
            if (expectedRmax == null || Math.Abs(expectedRmax.Value) < double.Epsilon)
                return null;

            double? affinityResponse = affinityPoint?.Response;
            // Lifted division yields null when affinityPoint or its Response is null.
            return affinityResponse / expectedRmax;
        }
    }
}
