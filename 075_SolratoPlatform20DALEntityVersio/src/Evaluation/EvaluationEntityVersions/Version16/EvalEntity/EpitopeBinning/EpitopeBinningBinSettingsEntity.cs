/*
 * Holds the bin acceptance criteria and how uncertain results are treated.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningBinSettingsEntity
    {

        public EpitopeBinningBinAcceptanceCriteria BinAcceptanceCriteria { get; set; }
        public EpitopeBinningTreatUncertainAsOptionDal UncertainHandling { get; set; }

        /// <summary>
        /// Returns a new instance on each call, set to Bidirectional and Uncertain. A plain
        /// constructor leaves both enums at their zero value instead, so callers who want these
        /// values must use this method.
        /// </summary>
        public static EpitopeBinningBinSettingsEntity CreateDefaultEntity()
        {
            return new EpitopeBinningBinSettingsEntity()
            {
                BinAcceptanceCriteria = EpitopeBinningBinAcceptanceCriteria.Bidirectional,
                UncertainHandling = EpitopeBinningTreatUncertainAsOptionDal.Uncertain

            };
        }
    }
}
