namespace Solrato.Platform20.Evaluation.BinChart.Api
{
    public enum ConnectionDirection
    {
        /// <summary>
        /// Drawn with an arrow pointing to the stop group; TwoWay is drawn without one.
        /// </summary>
        OneWay,
        TwoWay
    }
}
