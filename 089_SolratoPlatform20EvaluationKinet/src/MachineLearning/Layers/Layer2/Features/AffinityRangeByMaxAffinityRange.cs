/*
 * Computes the affinity point's response relative to the maximum affinity range, returning null
 * for a missing or zero denominator or a missing response.
 */
using System;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    internal class AffinityRangeByMaxAffinityRange : IFeature
    {
        public const string NameConst = "Affinity range / Max affinity range";

        public string Name => NameConst;

        public static double? Calculate(AffinityPoint affinityPoint, double? maxAffinityRange)
        {
            // Only an exact zero is rejected, since double.Epsilon is the smallest positive
            // double; for example, response 15 with range 60 gives 0.25.
            if (maxAffinityRange == null || Math.Abs(maxAffinityRange.Value) < double.Epsilon)
                return null;

            double? affinityResponse = affinityPoint?.Response;
            return affinityResponse / maxAffinityRange;
        }
    }
}
