/*
 * Base for stored analysis curves: each carries a four-parameter exponential expression, which
 * both the EC50 and the PLA curve subclasses inherit.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis
{
    public class CurveAnalysisCurveEntity
    {
        public ExponentialFourParameterExpressionEntity FourParameterExpression
        {
            get;
            set;
        }
    }
}
