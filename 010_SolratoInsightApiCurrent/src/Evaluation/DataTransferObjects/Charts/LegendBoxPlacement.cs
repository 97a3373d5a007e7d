/*
 * Where a chart legend sits, or Hidden to omit it.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts
{
    public enum LegendBoxPlacement
    {
        Left,
        Right,
        Top,
        Bottom,
        Hidden
    }
}
