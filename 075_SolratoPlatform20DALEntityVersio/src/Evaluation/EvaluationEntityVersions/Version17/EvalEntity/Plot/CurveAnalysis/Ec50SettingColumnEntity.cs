/*
 * A curve source column whose Type value picks which EC50 setting it shows; all other data comes
 * from CurveSourceEntity.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50SettingColumnEntity : CurveSourceEntity
    {
        #region Properties

        public Ec50SettingsColumnTypeDal Type { get; set; }

        #endregion
    }
}
