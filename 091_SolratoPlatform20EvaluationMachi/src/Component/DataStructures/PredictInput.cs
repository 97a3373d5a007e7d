/*
 * Immutable pairing of a prediction key with the feature values to score for it; the features are
 * exposed through IFeaturesAsProperty so PredictInputAdapter can copy them.
 */
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.DataStructures
{
    internal readonly struct PredictInput : IPredictInput, IFeaturesAsProperty
    {
        public IPredictKey Key { get; }
        public IReadOnlyList<float> Features { get; }

        public PredictInput(IPredictKey key, IReadOnlyList<float> features)
        {
            Key = key;
            Features = features;
        }
    }
}
