/*
 * Identifies a kinetics curve solely by its string curve key.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings
{
    public class KinCurveEntity
    {
        public string CurveKey { get; set; }
    }
}
