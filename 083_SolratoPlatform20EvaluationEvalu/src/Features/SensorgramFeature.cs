/*
 * SensorgramFeature wraps a SensorgramFeatureValue in the base Feature; its display text comes
 * from the extension here, whose only case is Normalization, and any other value throws
 * ArgumentOutOfRangeException.
 */
using System;
using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    public static class SensorgramFeatureValueExtensions
    {
        public static string ToDisplayString(this SensorgramFeatureValue sensorgramFeatureValue)
        {
            switch (sensorgramFeatureValue)
            {
                case SensorgramFeatureValue.Normalization:

                    return "Sensorgram Y-axis normalization alignment";
                default:
                    // An enum member without a case here makes ToDisplayString throw for it.
                    throw new ArgumentOutOfRangeException(nameof(sensorgramFeatureValue));
            }
        }
    }

    public class SensorgramFeature : Feature
    {
        public SensorgramFeature(SensorgramFeatureValue sensorgramFeatureValue) : base(sensorgramFeatureValue)
        {
        }

        public override string ToDisplayString()
        {
            return ((SensorgramFeatureValue)FeatureValue).ToDisplayString();
        }
    }
}
