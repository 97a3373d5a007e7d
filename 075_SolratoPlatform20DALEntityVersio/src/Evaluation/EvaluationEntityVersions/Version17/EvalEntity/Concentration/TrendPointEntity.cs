namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    /// <summary>
    /// Represents the Entity of the TrendPoint.
    /// </summary>
    public class TrendPointEntity
    {
        /// <summary>
        /// Gets or sets the ExpectedConcentration of the TrendPoint.
        /// </summary>
        public float ExpectedConcentration { get; set; }

        /// <summary>
        /// Gets or sets the InterpolatedMeasuredValue of the TrendPoint.
        /// </summary>
        public double InterpolatedMeasuredValue { get; set; }
    }
}
