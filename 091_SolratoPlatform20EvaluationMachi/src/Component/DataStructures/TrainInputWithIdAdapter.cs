/*
 * Presents a plain training input as one with identifiers. The feature and label lists are shared
 * by reference with the source input.
 */
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.DataStructures
{
    internal sealed class TrainInputWithIdAdapter : ITrainInputWithId
    {
        public string RunId { get; }

        public string PointId { get; }

        public IReadOnlyList<float> Features { get; }

        public IReadOnlyList<bool> Labels { get; }

        public TrainInputWithIdAdapter(ITrainInput trainInput)
        {
            // Both identifiers are always null here, so callers that read RunId or PointId from an
            // adapted input must handle null.
            RunId = null;
            PointId = null;
            Features = trainInput.Features;
            Labels = trainInput.Labels;
        }
    }
}
