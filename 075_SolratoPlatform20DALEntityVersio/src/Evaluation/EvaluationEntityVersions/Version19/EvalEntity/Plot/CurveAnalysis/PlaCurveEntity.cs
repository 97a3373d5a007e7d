/*
 * PLA curve that carries a linear regression expression in addition to the inherited
 * four-parameter expression. The base type lists it through KnownType.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis
{
    public class PlaCurveEntity : CurveAnalysisCurveEntity
    {
        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }
    }
}
