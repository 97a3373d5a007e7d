// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Identifies a kinetics curve by a string key only. The key is null until set.
    /// </summary>
    public class KinCurveEntity
    {
        public string CurveKey { get; set; }
    }
}
