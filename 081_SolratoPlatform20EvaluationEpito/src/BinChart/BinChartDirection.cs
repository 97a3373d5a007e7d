namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    /// <summary>
    /// Whether a bin chart connection was seen one way (drawn as an arrow) or both ways.
    /// </summary>
    public enum BinChartDirection
    {
        OneWay,
        TwoWay
    }
}
