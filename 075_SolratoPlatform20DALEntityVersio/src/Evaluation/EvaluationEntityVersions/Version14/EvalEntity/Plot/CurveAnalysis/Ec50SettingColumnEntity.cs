/*
 * EC50 setting column: a curve source tagged with an EC50 settings column type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50SettingColumnEntity : CurveSourceEntity
    {
        public Ec50SettingsColumnTypeDal Type { get; set; }
    }
}
