/*
 * Holds how epitope bins are accepted and how uncertain results are treated, plus a factory for
 * the starting values.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning
{
    public class EpitopeBinningBinSettingsEntity
    {
        public EpitopeBinningBinAcceptanceCriteria BinAcceptanceCriteria { get; set; }

        public EpitopeBinningTreatUncertainAsOptionDal UncertainHandling { get; set; }

        /// <summary>
        /// Returns a new instance on each call, with bidirectional acceptance and uncertain results
        /// kept as uncertain. A plain new instance instead gets the enums' default value 0.
        /// </summary>
        public static EpitopeBinningBinSettingsEntity CreateDefaultEntity() =>
            new EpitopeBinningBinSettingsEntity
            {
                BinAcceptanceCriteria = EpitopeBinningBinAcceptanceCriteria.Bidirectional,
                UncertainHandling = EpitopeBinningTreatUncertainAsOptionDal.Uncertain
            };
    }
}
