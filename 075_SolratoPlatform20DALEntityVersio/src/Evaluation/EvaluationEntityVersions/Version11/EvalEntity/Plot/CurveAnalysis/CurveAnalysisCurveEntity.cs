/*
 * Base for a fitted curve in curve analysis, holding its four-parameter expression; PlaCurveEntity
 * adds a linear-regression expression on top.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurveAnalysis
{
    public class CurveAnalysisCurveEntity
    {
        public FourParameterExpressionEntity FourParameterExpression { get; set; }        
    }
}
