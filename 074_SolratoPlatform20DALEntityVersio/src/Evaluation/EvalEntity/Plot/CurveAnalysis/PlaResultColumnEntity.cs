/*
 * A curve source column that adds only a Pla result column type to CurveSourceEntity.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis
{
    public class PlaResultColumnEntity : CurveSourceEntity
    {
        public PlaResultsColumnTypeDal Type { get; set; }
    }
}
