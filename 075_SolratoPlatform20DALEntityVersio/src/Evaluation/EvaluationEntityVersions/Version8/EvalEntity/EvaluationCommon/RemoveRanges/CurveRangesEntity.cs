/*
 * Ranges removed from curves: each range has two endpoints and an offset, each curve entry holds
 * its ranges and a remove-around-inject flag, and the set groups the curve entries.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.RemoveRanges
{
    /// <summary>
    /// Nothing here orders the endpoints, so Endpoint1 may be larger than Endpoint2.
    /// </summary>
    public class RangeEntity
    {
        public float Endpoint1 { get; set; }
        public float Endpoint2 { get; set; }
        public float Offset { get; set; }
    }

    public class RemoveRangesCurveEntity
    {
        public string CurveKey { get; set; }
        public List<RangeEntity> RemovedRanges { get; set; }
        public bool RemoveRangeAroundInject { get; set; }
    }

    public class RemoveRangesCurveSetEntity
    {
        public List<RemoveRangesCurveEntity> Items { get; set; }
    }
}
