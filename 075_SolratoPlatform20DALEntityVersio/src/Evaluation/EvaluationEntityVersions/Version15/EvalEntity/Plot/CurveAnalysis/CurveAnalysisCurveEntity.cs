/*
 * Base for fitted curves in curve analysis, holding a four-parameter exponential expression. The
 * EC50 curve class adds nothing to it, and the PLA curve class adds a linear regression.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis
{ 
    public class CurveAnalysisCurveEntity
    {
        public ExponentialFourParameterExpressionEntity FourParameterExpression { get; set; }
    }
}
