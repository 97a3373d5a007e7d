/*
 * A removed span of a curve, given by two float endpoints.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings
{
    public class RangeEntity
    {
        public float Endpoint1 { get; set; }
        public float Endpoint2 { get; set; }
    }
}
