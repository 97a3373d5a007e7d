/*
 * Gives the machine learning logging feature its display text: the feature casts FeatureValue to
 * MachineLearningLoggingFeatureValue and maps it through ToDisplayString, where On is the only
 * value with text and any other value throws ArgumentOutOfRangeException.
 */
using System;

namespace Solrato.Platform20.Common.FeatureManagement
{
    public static class MachineLearningFeatureExtensions
    {
        public static string ToDisplayString(this MachineLearningLoggingFeatureValue value) =>
            value switch
            {
                MachineLearningLoggingFeatureValue.On => "Machine learning logging",
                _ => throw new ArgumentOutOfRangeException(nameof(value))
            };
    }

    public class MachineLearningLoggingFeature : Feature
    {
        public MachineLearningLoggingFeature(MachineLearningLoggingFeatureValue featureValue)
            : base(featureValue)
        {
        }

        public override string ToDisplayString() => ((MachineLearningLoggingFeatureValue)FeatureValue).ToDisplayString();
    }
}
