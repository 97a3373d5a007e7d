namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning
{
    /// <summary>
    /// Bidirectional requires blocking in both orders of a pair before they share a bin; member
    /// names match the stored setting.
    /// </summary>
    public enum EpitopeBinningBinAcceptanceCriteria
    {
        Unidirectional,
        Bidirectional
    }
}
