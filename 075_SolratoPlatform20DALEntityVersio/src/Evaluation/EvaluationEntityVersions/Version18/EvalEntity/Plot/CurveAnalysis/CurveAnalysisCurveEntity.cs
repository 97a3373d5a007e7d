using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
{
    /// <summary>
    /// Version changed.
    /// </summary>
    public class CurveAnalysisCurveEntity
    {
        /// <summary>
        /// Gets or sets the 4PL fit parameters.
        /// </summary>
        public ExponentialFourParameterExpressionEntity FourParameterExpression { get; set; }
    }
}
