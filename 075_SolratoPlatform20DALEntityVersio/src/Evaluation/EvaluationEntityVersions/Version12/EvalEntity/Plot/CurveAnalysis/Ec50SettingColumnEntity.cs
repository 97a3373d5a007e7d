/*
 * A curve source column for Ec50 settings, told apart from other setting columns by its Type enum
 * value.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50SettingColumnEntity : CurveSourceEntity
    {
        public Ec50SettingsColumnTypeDal Type { get; set; }
    }
}
