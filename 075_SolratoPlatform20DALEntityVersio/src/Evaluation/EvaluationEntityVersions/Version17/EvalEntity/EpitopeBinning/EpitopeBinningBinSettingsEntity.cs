namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
{
    /// <summary>
    /// Setting entity for the clustering part of epitope binning settings panel.
    /// </summary>
    public class EpitopeBinningBinSettingsEntity
    {
        /// <summary>
        /// Gets or sets the bin acceptance criteria.
        /// </summary>
        public EpitopeBinningBinAcceptanceCriteria BinAcceptanceCriteria { get; set; }

        /// <summary>
        /// Gets or sets the uncertain handling.
        /// </summary>
        public EpitopeBinningTreatUncertainAsOptionDal UncertainHandling { get; set; }

        /// <summary>
        /// Create the default <see cref="EpitopeBinningBinSettingsEntity"/> instance.
        /// </summary>
        /// <returns>The created instance.</returns>
        public static EpitopeBinningBinSettingsEntity CreateDefaultEntity()
        {
            // The defaults are bidirectional acceptance and uncertain results kept as uncertain.
            // Changing them changes how newly created settings bin antibodies, while stored
            // entities keep their own values.
            return new EpitopeBinningBinSettingsEntity()
            {
                BinAcceptanceCriteria = EpitopeBinningBinAcceptanceCriteria.Bidirectional,
                UncertainHandling = EpitopeBinningTreatUncertainAsOptionDal.Uncertain
            };
        }
    }
}
