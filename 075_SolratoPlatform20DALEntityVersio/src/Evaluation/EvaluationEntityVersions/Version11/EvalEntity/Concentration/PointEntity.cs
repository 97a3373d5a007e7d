namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Concentration
{
    /// <summary>
    /// Entity object containing a point parameters/results
    /// </summary>
    public class PointEntity
    {
        /// <summary>
        /// Gets or sets the curve key names identifying the curve where the point is located 
        /// </summary>
        public string CurveKey { get; set; }

        /// <summary>
        /// Gets or sets the points results before normalization
        /// </summary>
        public PointResultsEntity ResultsBeforeNormalization { get; set; }

        /// <summary>
        /// Gets or sets the points results after normalization
        /// </summary>
        public PointResultsEntity ResultsAfterNormalization { get; set; }

        /// <summary>
        /// Gets or sets the channel normalization factor
        /// </summary>
        public ChannelNormalizationFactorEntity ChannelNormalization { get; set; }
    }
}
