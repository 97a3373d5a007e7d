using System.Diagnostics.CodeAnalysis;

[assembly: SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed. Suppression is OK here.")]

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions
{
    /// <summary>
    /// Model for evaluation expression data (linear regression).
    /// </summary>
    public class LinearRegressionExpressionEntity : ExpressionBaseEntity
    {
        /// <summary>
        /// Gets or sets the slope value used to display it in the fit information.
        /// </summary>
        public double Slope { get; set; }

        /// <summary>
        /// Gets or sets the slope's standard deviation used to display it in the fit information.
        /// </summary>
        public double SlopeStandardDeviation { get; set; }

        /// <summary>
        /// Gets or sets the intercept value used to display it in the fit information.
        /// </summary>
        public double Intercept { get; set; }

        /// <summary>
        /// Gets or sets the intercept's standard deviation used to display it in the fit information.
        /// </summary>
        public double InterceptStandardDeviation { get; set; }

        /// <summary>
        /// Gets or sets the regression's R2 (determination coefficient) value used to display it in the fit information.
        /// </summary>
        public double R2 { get; set; }

        /// <summary>
        /// Gets or sets the linear regression's standard deviation used to display it in the fit information.
        /// </summary>
        public double LinearRegressionStandardDeviation { get; set; }
    }
}
