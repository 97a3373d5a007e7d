/*
 * Wraps a control action feature value as a feature and turns it into display text. The extension
 * maps each of the two known values to a readable label. The feature's own ToDisplayString casts
 * its stored value back to that enum and hands it to the extension.
 */
using Solrato.Platform20.Common.FeatureManagement;
using System;

namespace Solrato.Platform20.Control.Common.Features
{
    public static class ControlActivityFeatureExtensions
    {
        public static string ToDisplayString(this ControlActionFeatureValue methodBuilderFeatureValue)
        {
            switch (methodBuilderFeatureValue)
            {
                case ControlActionFeatureValue.ImmobilizationCheckpoint:
                    return "Immobilization checkpoint";
                case ControlActionFeatureValue.InteractiveRun:
                    return "Interactive run";
                default:
                    // Any value other than the two above, including an undefined integer cast to
                    // the enum, throws instead of returning blank text.
                    throw new ArgumentOutOfRangeException(nameof(methodBuilderFeatureValue));
            }
        }
    }

    public class ControlActionFeature : Feature
    {
        public ControlActionFeature(ControlActionFeatureValue featureValue) : base(featureValue)
        {
        }

        public override string ToDisplayString()
        {
            return ((ControlActionFeatureValue)FeatureValue).ToDisplayString();
        }
    }
}
