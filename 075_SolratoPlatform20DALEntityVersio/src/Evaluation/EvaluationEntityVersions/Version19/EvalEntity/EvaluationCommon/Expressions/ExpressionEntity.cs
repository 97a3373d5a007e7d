namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions
{
    /// <summary>
    /// Adds fit quality and iteration count to the base expression.
    /// </summary>
    public class ExpressionEntity:ExpressionBaseEntity
    {

        /// <summary>
        /// Chi-square, mild measure of how well the expression fitted to the data
        /// </summary>
        public double Chi2 { get; set; }

        /// <summary>
        /// No of iterations required for calculating the parameters
        /// </summary>
        public int NoIterations { get; set; }

    }
}
