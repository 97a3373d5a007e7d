namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning
{
    /// <summary>
    /// How uncertain results are counted when binning; member names match
    /// EpitopeBinningTreatUncertainAsOptionDal.
    /// </summary>
    public enum EpitopeBinningTreatUncertainAsOption
    {
        Uncertain,
        Blocking,
        NonBlocking
    }
}
