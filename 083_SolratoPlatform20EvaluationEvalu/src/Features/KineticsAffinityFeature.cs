/*
 * Wraps a KineticsAffinityFeatureValue in the base Feature; display text comes from casting
 * FeatureValue back to that enum and calling its ToDisplayString.
 */
using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    public class KineticsAffinityFeature : Feature
    {
        public KineticsAffinityFeature(KineticsAffinityFeatureValue kineticsAffinityFeatureValue) : base(kineticsAffinityFeatureValue)
        {
        }

        public override string ToDisplayString()
        {
            return ((KineticsAffinityFeatureValue)FeatureValue).ToDisplayString();
        }
    }
}
