/*
 * PLA result column: a curve source tagged with a PLA results column type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis
{
    public class PlaResultColumnEntity : CurveSourceEntity
    {
        public PlaResultsColumnTypeDal Type { get; set; }
    }
}
