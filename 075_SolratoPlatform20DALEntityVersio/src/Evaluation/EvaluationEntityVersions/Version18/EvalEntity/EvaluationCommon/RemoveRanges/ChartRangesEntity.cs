/*
 * Settings for removing ranges from charts: chart-wide matching flags, a range given as two
 * endpoints with an offset, and per-curve lists of removed ranges grouped into a set.
 * RemoveRangeAroundInject appears chart-wide and per curve as separate values.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.RemoveRanges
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
        /// Nothing here requires Endpoint1 to be smaller than Endpoint2.
        /// </summary>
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
