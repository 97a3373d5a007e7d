/*
 * A curve source column that adds only a Pla settings column type to CurveSourceEntity.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis
{
    public class PlaSettingsColumnEntity : CurveSourceEntity
    {
        public PlaSettingsColumnTypeDal Type { get; set; }
    }
}
