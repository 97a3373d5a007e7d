namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions
{
    /// <summary>
    /// Linear fit result stored as slope and intercept with their deviations and R2, not as
    /// iteration data.
    /// </summary>
    public class LinearRegressionExpressionEntity : ExpressionBaseEntity
    {
        /// <summary>
        /// Slope of expression
        /// </summary>
        public double Slope { get; set; }

        /// <summary>
        /// Calculated standarddeviation on the slope.
        /// </summary>
        public double SlopeStandardDeviation { get; set; }

        /// <summary>
        /// Intercept of the expression
        /// </summary>
        public double Intercept { get; set; }

        /// <summary>
        /// Calculated standarddeviation on the intercept.
        /// </summary>
        public double InterceptStandardDeviation { get; set; }

        /// <summary>
        /// Used to show the accuracy of extension
        /// </summary>
        public double R2 { get; set; }

        /// <summary>
        /// Standarddeviation on the linear regression
        /// </summary>
        public double LinearRegressionStandardDeviation { get; set; }
    }
}
