namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning
{
    /// <summary>
    /// How a pair measured in one order only is treated.
    /// </summary>
    public enum EpitopeBinningMissingDataHandling
    {
        FillOutMissingDataAsSymmetric,
        TreatMissingDataAsNonBlocking
    }
}
