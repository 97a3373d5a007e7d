/*
 * Base type for fitted curves in curve analysis. It stores one exponential four-parameter
 * expression, which Ec50CurveEntity and PlaCurveEntity both inherit.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis
{
    public class CurveAnalysisCurveEntity
    {
        public ExponentialFourParameterExpressionEntity FourParameterExpression { get; set; }
    }
}
