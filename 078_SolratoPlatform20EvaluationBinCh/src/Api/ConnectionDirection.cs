namespace Solrato.Platform20.Evaluation.BinChart.Api
{
    public enum ConnectionDirection
    {
        /// <summary>
        /// Drawn without an arrow.
        /// </summary>
        OneWay,
        TwoWay
    }
}
