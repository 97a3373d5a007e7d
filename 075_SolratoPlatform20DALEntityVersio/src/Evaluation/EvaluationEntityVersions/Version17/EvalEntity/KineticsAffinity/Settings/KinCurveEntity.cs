/*
 * Refers to one curve by its string key.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings
{
    public class KinCurveEntity
    {
        public string CurveKey { get; set; }
    }
}
