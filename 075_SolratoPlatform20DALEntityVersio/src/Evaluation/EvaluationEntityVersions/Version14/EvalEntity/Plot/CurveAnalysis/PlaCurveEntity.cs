/*
 * PLA curve: it inherits the four-parameter exponential expression and adds a linear regression
 * expression, so one curve can carry both forms.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis
{
    public class PlaCurveEntity : CurveAnalysisCurveEntity
    {
        public LinearRegressionExpressionEntity LinearRegressionExpression
        {
            get;
            set;
        }
    }
}
