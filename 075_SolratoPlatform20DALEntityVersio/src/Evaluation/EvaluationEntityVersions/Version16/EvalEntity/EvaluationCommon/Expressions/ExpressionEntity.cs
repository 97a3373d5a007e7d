namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions
{
    /// <summary>
    /// Model for evaluation expression data.
    /// </summary>
    public class ExpressionEntity : ExpressionBaseEntity
    {
        /// <summary>
        /// Gets or sets the Chi2 used to display it in the fit information.
        /// </summary>
        public double Chi2 { get; set; }

        /// <summary>
        /// Gets or sets the number of iterations used to display it in the fit information.
        /// </summary>
        public int NoIterations { get; set; }
    }
}
