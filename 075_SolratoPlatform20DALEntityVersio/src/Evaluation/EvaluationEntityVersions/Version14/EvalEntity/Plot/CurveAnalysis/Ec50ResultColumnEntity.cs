/*
 * EC50 result column: a curve source tagged with an EC50 results column type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50ResultColumnEntity : CurveSourceEntity
    {
        public Ec50ResultsColumnTypeDal Type { get; set; }
    }
}
