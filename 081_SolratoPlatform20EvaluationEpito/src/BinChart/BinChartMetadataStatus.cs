namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    /// <summary>
    /// Whether a bin chart metadata label has a value.
    /// </summary>
    public enum BinChartMetadataStatus
    {
        Available,
        NotAvailable
    }
}
