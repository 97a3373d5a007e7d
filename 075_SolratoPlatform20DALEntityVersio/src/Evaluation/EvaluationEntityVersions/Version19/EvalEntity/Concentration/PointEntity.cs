namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration
{
    /// <summary>
    /// Holds the results of a single report point before and after normalization.
    /// </summary>
    public class PointEntity
    {
        /// <summary>
        /// Unique key, set after creation and saving the entity.
        /// </summary>
        public string CurveKey { get; set; }
        
        /// <summary>
        /// Holds the results generated before the normalization was applied.
        /// </summary>
        public PointResultsEntity ResultsBeforeNormalization { get; set; }

        /// <summary>
        /// Holds the results generated after the normalization was applied.
        /// </summary>
        public PointResultsEntity ResultsAfterNormalization { get; set; }

        /// <summary>
        /// Normalization information.
        /// </summary>
        public ChannelNormalizationFactorEntity ChannelNormalization { get; set; }
    }
}
