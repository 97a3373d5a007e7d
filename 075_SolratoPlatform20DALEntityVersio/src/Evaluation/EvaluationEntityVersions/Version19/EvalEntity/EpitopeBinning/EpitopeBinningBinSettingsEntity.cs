/*
 * Holds how bins are accepted and how uncertain results are handled.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningBinSettingsEntity
    {
        public EpitopeBinningBinAcceptanceCriteria BinAcceptanceCriteria { get; set; }

        public EpitopeBinningTreatUncertainAsOptionDal UncertainHandling { get; set; }

        /// <summary>
        /// Returns a new instance on each call with bidirectional acceptance and uncertain
        /// handling, unlike plain new, which leaves both enums at their zero values.
        /// </summary>
        public static EpitopeBinningBinSettingsEntity CreateDefaultEntity() =>
            new EpitopeBinningBinSettingsEntity { BinAcceptanceCriteria = EpitopeBinningBinAcceptanceCriteria.Bidirectional, UncertainHandling = EpitopeBinningTreatUncertainAsOptionDal.Uncertain };
    }
}
