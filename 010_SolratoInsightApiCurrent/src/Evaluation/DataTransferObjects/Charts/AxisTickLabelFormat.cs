/*
 * Tick label styles, from none through integer and float to scientific.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts
{
    public enum AxisTickLabelFormat
    {
        NoLabels,
        Integer,
        Float,
        Scientific
    }
}
