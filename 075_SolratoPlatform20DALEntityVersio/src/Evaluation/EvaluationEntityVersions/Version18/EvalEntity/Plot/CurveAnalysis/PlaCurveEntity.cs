using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
{
    /// <summary>
    /// Represents the <see cref="PlaCurveEntity"/> class.
    /// </summary>
    public class PlaCurveEntity : CurveAnalysisCurveEntity
    {
        /// <summary>
        /// Gets or sets the linear regression expression.
        /// </summary>
        /// <value>The linear regression expression.</value>
        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }
    }
}
