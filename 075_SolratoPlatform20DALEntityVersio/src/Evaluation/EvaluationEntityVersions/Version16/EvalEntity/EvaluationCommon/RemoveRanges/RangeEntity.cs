/*
 * One range given by two float endpoints and a float offset; nothing here puts the endpoints in
 * order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.RemoveRanges
{
    public class RangeEntity
    {
        public float Endpoint1 { get; set; }
        public float Endpoint2 { get; set; }
        public float Offset { get; set; }
    }
}
