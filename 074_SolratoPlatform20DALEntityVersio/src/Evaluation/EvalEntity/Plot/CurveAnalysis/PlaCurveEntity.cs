/*
 * A Pla curve stores a linear regression expression in addition to the inherited four-parameter
 * expression, so it carries both.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis
{
    public class PlaCurveEntity : CurveAnalysisCurveEntity
    {
        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }
    }
}
