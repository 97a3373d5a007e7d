/*
 * Mutable result of a prediction: the key it answers, the predicted labels and probabilities as
 * parallel read-only lists, and a string named for the closest training input's hash code.
 */
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.DataStructures
{
    internal sealed class PredictOutputWithHashCode : IPredictOutputWithHashCode, IPredictOutput
    {
        public IPredictKey Key { get; set; }
        public IReadOnlyList<bool> PredictedLabels { get; set; }
        public IReadOnlyList<float> Probabilities { get; set; }
        public string ClosestTrainInputHashCode { get; set; }
    }
}
