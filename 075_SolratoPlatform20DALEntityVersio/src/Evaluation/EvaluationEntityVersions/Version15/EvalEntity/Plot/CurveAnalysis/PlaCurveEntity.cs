/*
 * PLA curve that adds a linear regression expression to the four-parameter expression inherited
 * from its base.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis
{ 
    public class PlaCurveEntity : CurveAnalysisCurveEntity
    {
        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }

    }
}
