/*
 * An immutable training point that also carries a run identifier and a point identifier along with
 * its labels and features. The constructor stores every argument as given, with no null checks. It
 * keeps references to the lists rather than copies.
 */
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using JetBrains.Annotations;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.DataStructures
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    internal readonly struct TrainInputWithId : ITrainInputWithId
    {
        public string RunId { get; }

        public string PointId { get; }

        public IReadOnlyList<bool> Labels { get; }

        public IReadOnlyList<float> Features { get; }

        public TrainInputWithId
        (
            string runId,
            string pointId,
            IReadOnlyList<bool> labels,
            IReadOnlyList<float> features
        )
        {
            RunId = runId;
            PointId = pointId;
            Labels = labels;
            Features = features;
        }
    }
}
