namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning
{
    /// <summary>
    /// The options a binning algorithm runs with.
    /// </summary>
    public interface IEpitopeBinningParameters
    {
        EpitopeBinningBinAcceptanceCriteria BinAcceptance { get; }
        EpitopeBinningTreatUncertainAsOption BlockingDefinition { get; }
        EpitopeBinningMissingDataHandling AsymmetricHandling { get; }
    }
}
