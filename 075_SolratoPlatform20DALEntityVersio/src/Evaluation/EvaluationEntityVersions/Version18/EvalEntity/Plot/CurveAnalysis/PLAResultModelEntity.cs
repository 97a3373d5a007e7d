namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
{
    /// <summary>
    /// Represents the PLA result model entity.
    /// </summary>
    public class PlaResultModelEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlaResultModelEntity"/> class.
        /// </summary>
        public PlaResultModelEntity()
        {
            // Every numeric result starts as NaN, which marks it as not computed. Zero is a legal
            // slope or R2, so it cannot serve as that marker.
            CommonSlope = double.NaN;
            // NaN makes every comparison false, and NaN == NaN is also false. Use double.IsNaN to
            // tell whether a value was set; a test such as CommonR2 < 0.9 treats an unset value as
            // passing.
            CommonR2 = double.NaN;
            ControlR2 = double.NaN;
            ControlSlope = double.NaN;
            SlopeRatio = double.NaN;
            SampleR2 = double.NaN;
            SampleSlope = double.NaN;
            // Relative potency and both confidence bounds start as NaN together. A result that has
            // a potency but no interval therefore keeps NaN in the bounds, never zero.
            RelativePotency = double.NaN;
            LowRelativePotencyConfidenceInterval = double.NaN;
            HighRelativePotencyConfidenceInterval = double.NaN;
        }

        /// <summary>
        /// Gets or sets the control.
        /// </summary>
        /// <value>The control.</value>
        public PlaCurveEntity Control { get; set; }

        /// <summary>
        /// Gets or sets the sample.
        /// </summary>
        /// <value>The sample.</value>
        public PlaCurveEntity Sample { get; set; }

        /// <summary>
        /// Gets or sets the name of the control.
        /// </summary>
        /// <value>The name of the control.</value>
        public string ControlName { get; set; }

        /// <summary>
        /// Gets or sets the name of the non control.
        /// </summary>
        /// <value>The name of the non control.</value>
        public string NonControlName { get; set; }

        /// <summary>
        /// Gets or sets the relative potency.
        /// </summary>
        /// <value>The relative potency.</value>
        public double RelativePotency { get; set; }

        /// <summary>
        /// Gets or sets the low relative potency confidence interval.
        /// </summary>
        /// <value>The low relative potency confidence interval.</value>
        public double LowRelativePotencyConfidenceInterval { get; set; }

        /// <summary>
        /// Gets or sets the high relative potency confidence interval.
        /// </summary>
        /// <value>The high relative potency confidence interval.</value>
        public double HighRelativePotencyConfidenceInterval { get; set; }

        /// <summary>
        /// Gets or sets the common slope.
        /// </summary>
        /// <value>The common b.</value>
        public double CommonSlope { get; set; }

        /// <summary>
        /// Gets or sets the common R2.
        /// </summary>
        /// <value>The common R2.</value>
        public double CommonR2 { get; set; }

        /// <summary>
        /// Gets or sets the control slope.
        /// </summary>
        /// <value>The control b.</value>
        public double ControlSlope { get; set; }

        /// <summary>
        /// Gets or sets the control R2.
        /// </summary>
        /// <value>The control R2.</value>
        public double ControlR2 { get; set; }

        /// <summary>
        /// Gets or sets the sample R2.
        /// </summary>
        /// <value>The sample R2.</value>
        public double SampleR2 { get; set; }

        /// <summary>
        /// Gets or sets the sample slope.
        /// </summary>
        /// <value>The sample b.</value>
        public double SampleSlope { get; set; }

        /// <summary>
        /// Gets or sets the slope ratio.
        /// </summary>
        /// <value>The slope ratio.</value>
        public double SlopeRatio { get; set; }
    }
}
