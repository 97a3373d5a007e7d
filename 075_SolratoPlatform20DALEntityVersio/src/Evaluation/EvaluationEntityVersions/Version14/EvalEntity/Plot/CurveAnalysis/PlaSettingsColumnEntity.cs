/*
 * PLA settings column: a curve source tagged with a PLA settings column type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis
{
    public class PlaSettingsColumnEntity : CurveSourceEntity
    {
        public PlaSettingsColumnTypeDal Type { get; set; }
    }
}
