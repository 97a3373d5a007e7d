/*
 * Wraps an InjectionFeatureValue in the base Feature; display text comes from casting FeatureValue
 * back to that enum and calling its ToDisplayString.
 */
using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    public class InjectionFeature : Feature
    {
        public InjectionFeature(InjectionFeatureValue injectionFeatureValue) : base(injectionFeatureValue)
        {
        }

        public override string ToDisplayString()
        {
            return ((InjectionFeatureValue)FeatureValue).ToDisplayString();
        }
    }
}
