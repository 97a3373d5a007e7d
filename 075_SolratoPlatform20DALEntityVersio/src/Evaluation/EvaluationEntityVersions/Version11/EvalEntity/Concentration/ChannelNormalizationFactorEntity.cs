namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Concentration
{
    /// <summary>
    /// Entity object containing how channel normalization for one cycle
    /// </summary>
    public class ChannelNormalizationFactorEntity
    {
        /// <summary>
        /// Gets or sets a run number, where 1 represents the first run within the evaluation item
        /// </summary>
        public int RunNumber { get; set; }

        /// <summary>
        /// Gets or sets a cycle number, where 1 represents the first cycle within the run
        /// </summary>
        public short CycleNumber { get; set; }

        /// <summary>
        /// Gets or sets the normalization factor to correct the measured value
        /// </summary>
        public double Factor { get; set; }
    }
}
