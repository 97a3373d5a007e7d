/*
 * MachineLearningFeature wraps a MachineLearningFeatureValue; its display text comes from the
 * extension here, which knows only PredictionModelsEditor and throws ArgumentOutOfRangeException
 * for any other value.
 */
using System;
using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    public static class MachineLearningFeatureExtensions
    {
        public static string ToDisplayString(this MachineLearningFeatureValue value)
        {
            switch (value)
            {
                case MachineLearningFeatureValue.PredictionModelsEditor:
                    return "Prediction models editor";
                default:
                    // Reached by any value other than PredictionModelsEditor, including numbers
                    // cast to the enum that have no name.
                    throw new ArgumentOutOfRangeException(nameof(value));
            }
        }
    }
    public class MachineLearningFeature : Feature
    {

        public MachineLearningFeature(MachineLearningFeatureValue featureValue) : base(featureValue)
        {
        }

        public override string ToDisplayString()
        {
            return ((MachineLearningFeatureValue)FeatureValue).ToDisplayString();
        }

    }
}
