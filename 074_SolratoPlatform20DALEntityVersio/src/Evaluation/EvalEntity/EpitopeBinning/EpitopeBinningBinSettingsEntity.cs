/*
 * Bin settings for epitope binning: the bin acceptance criteria and how uncertain results are
 * treated.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningBinSettingsEntity
    {
        public EpitopeBinningBinAcceptanceCriteria BinAcceptanceCriteria { get; set; }

        public EpitopeBinningTreatUncertainAsOptionDal UncertainHandling { get; set; }

        /// <summary>
        /// Returns a new instance on each call, with bidirectional acceptance and uncertain results
        /// kept as Uncertain. Use it when these defaults are wanted, since the parameterless
        /// constructor sets neither property.
        /// </summary>
        public static EpitopeBinningBinSettingsEntity CreateDefaultEntity()
        {
            return new EpitopeBinningBinSettingsEntity
            {
                BinAcceptanceCriteria = EpitopeBinningBinAcceptanceCriteria.Bidirectional,
                UncertainHandling = EpitopeBinningTreatUncertainAsOptionDal.Uncertain
            };
        }
    }
}
