namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    /// <summary>
    /// Strength of a bin chart connection: strong from blocking, weak from uncertain results.
    /// Strong comes first so that a new connection starts strong.
    /// </summary>
    public enum BinChartWeight
    {
        Strong,
        Weak
    }
}
