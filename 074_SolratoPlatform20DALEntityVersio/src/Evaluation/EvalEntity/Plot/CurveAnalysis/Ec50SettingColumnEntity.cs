/*
 * A curve source column that adds only an Ec50 settings column type to CurveSourceEntity.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50SettingColumnEntity : CurveSourceEntity
    {
        public Ec50SettingsColumnTypeDal Type { get; set; }
    }
}
