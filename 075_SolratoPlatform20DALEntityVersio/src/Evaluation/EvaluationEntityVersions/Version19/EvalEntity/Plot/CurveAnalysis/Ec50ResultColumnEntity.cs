/*
 * Column source for EC50 results. Its Ec50ResultsColumnTypeDal Type tells it apart from other
 * CurveSourceEntity kinds.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50ResultColumnEntity : CurveSourceEntity
    {
        public Ec50ResultsColumnTypeDal Type { get; set; }
    }
}
