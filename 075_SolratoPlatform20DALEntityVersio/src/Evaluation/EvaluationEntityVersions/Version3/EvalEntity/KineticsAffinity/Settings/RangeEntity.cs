/*
 * A range given by two float endpoints; nothing here requires Endpoint1 to be less than Endpoint2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
{
    public class RangeEntity
    {
        public float Endpoint1 { get; set; }
        public float Endpoint2 { get; set; }
    }
}
