/*
 * Identifies a kinetics curve by a single string key.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings
{
    public class KinCurveEntity
    {
        public string CurveKey { get; set; }
    }
}
