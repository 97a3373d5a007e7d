/*
 * Keeps the bin acceptance criteria and the handling of uncertain results for epitope binning,
 * with public setters for the JSON user setting serializer and a factory for default values.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningBinSettingsEntity
    {
        // SETTABLE is required for JsonUserSettingSerializer
        public EpitopeBinningBinAcceptanceCriteria BinAcceptanceCriteria { get; set; }
        // SETTABLE is required for JsonUserSettingSerializer
        public EpitopeBinningTreatUncertainAsOptionDal UncertainHandling { get; set; }

        /// <summary>
        /// Returns a fresh instance on every call, with bidirectional acceptance and uncertain
        /// results kept as uncertain, so a caller can change it without touching anyone else's
        /// defaults.
        /// </summary>
        public static EpitopeBinningBinSettingsEntity CreateDefaultEntity()
        {
            return new EpitopeBinningBinSettingsEntity
            {
                BinAcceptanceCriteria = EpitopeBinningBinAcceptanceCriteria.Bidirectional,
                UncertainHandling = EpitopeBinningTreatUncertainAsOptionDal.Uncertain,
            };
        }
    }
}
