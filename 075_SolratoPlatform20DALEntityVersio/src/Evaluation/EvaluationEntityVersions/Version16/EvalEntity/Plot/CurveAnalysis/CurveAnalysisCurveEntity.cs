/*
 * Base for the curves produced by curve analysis. Every such curve carries a four-parameter
 * exponential expression, and PlaCurveEntity adds a linear regression expression on top.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis
{
    public class CurveAnalysisCurveEntity
    {
        public ExponentialFourParameterExpressionEntity FourParameterExpression { get; set; }
    }
}
