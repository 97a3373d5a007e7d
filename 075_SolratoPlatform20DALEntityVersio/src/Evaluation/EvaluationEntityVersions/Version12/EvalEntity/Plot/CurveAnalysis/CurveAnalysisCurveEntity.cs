/*
 * Base for a curve-analysis result curve, holding its four-parameter expression; the Ec50 and Pla
 * curve types derive from it.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis
{
    public class CurveAnalysisCurveEntity
    {
        public FourParameterExpressionEntity FourParameterExpression { get; set; }
    }
}
