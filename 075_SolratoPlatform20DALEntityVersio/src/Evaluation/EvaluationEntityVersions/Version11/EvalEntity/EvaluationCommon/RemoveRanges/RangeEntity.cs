/*
 * One removed range, given by two float endpoints and an offset. Nothing here enforces an order
 * between the endpoints.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.RemoveRanges
{
    public class RangeEntity
    {
        public float Endpoint1 { get; set; }
        public float Endpoint2 { get; set; }
        public float Offset { get; set; }
    }
}
