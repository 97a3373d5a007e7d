/*
 * Column source for EC50 settings, marked by its Ec50SettingsColumnTypeDal Type on top of the
 * CurveSourceEntity fields.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50SettingColumnEntity : CurveSourceEntity
    {
        public Ec50SettingsColumnTypeDal Type { get; set; }
    }
}
