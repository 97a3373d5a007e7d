/*
 * A curve source column whose Type chooses which Pla result value it shows.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis
{
    public class PlaResultColumnEntity : CurveSourceEntity
    {
        public PlaResultsColumnTypeDal Type { get; set; }
    }
}
