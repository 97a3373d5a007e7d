/*
 * Identifies one sample curve by its string key; SampleCurveCollectionEntity keeps a list of
 * these.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Settings
{
    public class KinCurveEntity
    {
        public string CurveKey { get; set; }
    }
}
