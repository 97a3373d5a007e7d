/*
 * One range given by two float endpoints and an offset; the type does not require the endpoints to
 * be in any order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.RemoveRanges
{
    public class RangeEntity
    {
        public float Endpoint1 { get; set; }
        public float Endpoint2 { get; set; }
        public float Offset { get; set; }
    }
}
