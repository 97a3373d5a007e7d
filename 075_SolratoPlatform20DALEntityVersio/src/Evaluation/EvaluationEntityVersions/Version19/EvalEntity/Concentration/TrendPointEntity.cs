namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration
{
    /// <summary>
    /// A single point of a trend line.
    /// </summary>
    public class TrendPointEntity
    {
        /// <summary>
        /// Standard concentration value.
        /// </summary>
        public float ExpectedConcentration { get; set; }

        /// <summary>
        /// Possible interpolated y value for the expected concentration.
        /// </summary>
        public double InterpolatedMeasuredValue { get; set; }
    }
}
