/*
 * A curve source column whose Type chooses which Pla settings value it shows.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis
{
    public class PlaSettingsColumnEntity : CurveSourceEntity
    {
        public PlaSettingsColumnTypeDal Type { get; set; }
    }
}
