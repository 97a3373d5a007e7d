namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    /// <summary>
    /// Represents the Entity of the ChannelNormalizationFactor.
    /// </summary>
    public class ChannelNormalizationFactorEntity
    {
        /// <summary>
        /// Gets or sets the RunNumber of the ChannelNormalizationFactor.
        /// </summary>
        public int RunNumber { get; set; }

        /// <summary>
        /// Gets or sets the CycleNumber of the ChannelNormalizationFactor.
        /// </summary>
        public short CycleNumber { get; set; }

        /// <summary>
        /// Gets or sets the Factor of the ChannelNormalizationFactor.
        /// </summary>
        public double Factor { get; set; }
    }
}
