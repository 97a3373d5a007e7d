namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Concentration
{
    /// <summary>
    /// Entity object containing a calibration trend point parameters/results
    /// </summary>
    public class TrendPointEntity
    {
        /// <summary>
        /// Gets or sets the expected concentration from the times curve used to create the trend point
        /// </summary>
        public float ExpectedConcentration { get; set; }

        /// <summary>
        /// Gets or sets the measured value interpolated to match the expected concentration
        /// </summary>
        public double InterpolatedMeasuredValue { get; set; }
    }
}
