using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
{
    /// <summary>
    /// The Entity holds the result information for the EC50 analysis.
    /// </summary>
    /// <remarks>
    /// New added entity.
    /// </remarks>
    public class Ec50ResultModelEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Ec50ResultModelEntity"/> class.
        /// </summary>
        public Ec50ResultModelEntity()
        {
            // NaN marks a potency that has not been calculated, so it cannot be confused with a
            // real value of 0. Any comparison with NaN is false, even NaN == NaN, so checks must
            // use double.IsNaN.
            RelativePotency = double.NaN;
            // The lower confidence bound starts as not calculated, in the same way as the potency.
            LowRelativePotencyConfidenceInterval = double.NaN;
            // The upper confidence bound starts as not calculated. A result with only some values
            // filled can keep NaN in the others.
            HighRelativePotencyConfidenceInterval = double.NaN;
        }


        /// <summary>
        /// Gets or sets the relative potency value.
        /// </summary>
        public double RelativePotency { get; set; }

        /// <summary>
        /// Gets or sets the Control curve.
        /// </summary>
        public Ec50CurveEntity Control { get; set; }

        /// <summary>
        /// Gets or sets the Sample curve.
        /// </summary>
        public Ec50CurveEntity Sample { get; set; }

        /// <summary>
        /// Gets or sets the Control name.
        /// </summary>
        public string ControlName { get; set; }

        /// <summary>
        /// Gets or sets the Non Control name.
        /// </summary>
        public string NonControlName { get; set; }

        /// <summary>
        /// Gets or sets the low relative potency confidence interval.
        /// </summary>
        public double LowRelativePotencyConfidenceInterval { get; set; }

        /// <summary>
        /// Gets or sets the High relative potency confidence interval.
        /// </summary>
        public double HighRelativePotencyConfidenceInterval { get; set; }
    }
}
