/*
 * A plain mutable holder for the three binning options, filled through its constructor and
 * changeable afterwards through its setters.
 */
namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning
{
    public class EpitopeBinningParameters : IEpitopeBinningParameters
    {
        public EpitopeBinningParameters(EpitopeBinningBinAcceptanceCriteria binAcceptance,
            EpitopeBinningTreatUncertainAsOption blockingDefinition,
            EpitopeBinningMissingDataHandling asymmetricHandling)
        {
            BinAcceptance = binAcceptance;
            BlockingDefinition = blockingDefinition;
            AsymmetricHandling = asymmetricHandling;
        }

        public EpitopeBinningBinAcceptanceCriteria BinAcceptance { get; set; }
        public EpitopeBinningTreatUncertainAsOption BlockingDefinition { get; set; }
        public EpitopeBinningMissingDataHandling AsymmetricHandling { get; set; }

        /// <summary>
        /// Every read builds a new instance with Bidirectional acceptance, Uncertain as the
        /// blocking definition and FillOutMissingDataAsSymmetric, so a caller can change the
        /// returned object without affecting later defaults.
        /// </summary>
        public static EpitopeBinningParameters DefaultParameters =>
            new EpitopeBinningParameters(
                EpitopeBinningBinAcceptanceCriteria.Bidirectional,
                EpitopeBinningTreatUncertainAsOption.Uncertain,
                EpitopeBinningMissingDataHandling.FillOutMissingDataAsSymmetric);
    }
}
