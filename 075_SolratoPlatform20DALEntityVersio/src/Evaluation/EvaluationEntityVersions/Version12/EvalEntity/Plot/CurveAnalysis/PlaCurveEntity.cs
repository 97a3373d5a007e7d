/*
 * A Pla curve that adds a linear regression expression to the four-parameter expression it
 * inherits.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis
{
    public class PlaCurveEntity : CurveAnalysisCurveEntity
    {
        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }
    }
}
