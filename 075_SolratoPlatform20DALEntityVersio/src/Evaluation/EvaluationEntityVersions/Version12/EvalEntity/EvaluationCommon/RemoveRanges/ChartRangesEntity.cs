/*
 * Describes removed data ranges. It covers chart-level match and inject flags, a single range
 * given by two endpoints and an offset, per-curve removal lists keyed by curve, and a set of those
 * curves.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.RemoveRanges
{
    public class ChartRangesEntity
    {
        public bool MatchCycle { get; set; }
        public bool MatchChannel { get; set; }
        public bool RemoveRangeAroundInject { get; set; }
    }

    public class RangeEntity
    {
        /// <summary>
        /// Nothing here orders the endpoints, so Endpoint1 may be larger than Endpoint2.
        /// </summary>
        public float Endpoint1 { get; set; }
        public float Endpoint2 { get; set; }
        public float Offset { get; set; }
    }

    public class RemoveRangesCurveEntity
    {
        public string CurveKey { get; set; }
        public bool RemoveRangeAroundInject { get; set; }
        public List<RangeEntity> RemovedRanges { get; set; }
    }

    public class RemoveRangesCurveSetEntity
    {
        public List<RemoveRangesCurveEntity> Items { get; set; }
    }

}
