/*
 * One removed range, given by two float endpoints and an offset. The code sets no ordering between
 * Endpoint1 and Endpoint2.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.RemoveRanges
{
    public class RangeEntity
    {
        public float Endpoint1 { get; set; }
        public float Endpoint2 { get; set; }
        public float Offset { get; set; }
    }
}
