namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    /// <summary>
    /// Represents the Entity of the Point.
    /// </summary>
    public class PointEntity
    {
        /// <summary>
        /// Gets or sets the CurveKey of the Point.
        /// </summary>
        public string CurveKey { get; set; }

        /// <summary>
        /// Gets or sets the ResultsBeforeNormalization of the Point.
        /// </summary>
        public PointResultsEntity ResultsBeforeNormalization { get; set; }

        /// <summary>
        /// Gets or sets the ResultsAfterNormalization of the Point.
        /// </summary>
        public PointResultsEntity ResultsAfterNormalization { get; set; }

        /// <summary>
        /// Gets or sets the ChannelNormalization of the Point.
        /// </summary>
        public ChannelNormalizationFactorEntity ChannelNormalization { get; set; }
    }
}
