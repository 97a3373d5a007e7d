/*
 * Refers to one curve by its string key and holds nothing else.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings
{
    public class KinCurveEntity
    {
        #region Properties

        public string CurveKey { get; set; }

        #endregion
    }
}
