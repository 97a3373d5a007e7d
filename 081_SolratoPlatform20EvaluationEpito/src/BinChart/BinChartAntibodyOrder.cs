namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    /// <summary>
    /// Which antibody of the pairs the bin chart metadata is taken from; member names match
    /// BinChartAntibodyOrderDal.
    /// </summary>
    public enum BinChartAntibodyOrder
    {
        First,
        Second
    }
}
