/*
 * A curve source column for Ec50 results, told apart from other result columns by its Type enum
 * value.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50ResultColumnEntity : CurveSourceEntity
    {
        public Ec50ResultsColumnTypeDal Type { get; set; }
    }
}
