/*
 * An immutable value holding one training point's label flags and its feature vector. The
 * constructor keeps the caller's list references as they are, so later changes to those lists show
 * through.
 */
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using JetBrains.Annotations;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.DataStructures
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    internal readonly struct TrainInput : ITrainInput
    {
        public IReadOnlyList<bool> Labels { get; }

        public IReadOnlyList<float> Features { get; }

        public TrainInput
        (
            IReadOnlyList<bool> labels,
            IReadOnlyList<float> features
        )
        {
            Labels = labels;
            Features = features;
        }
    }
}
