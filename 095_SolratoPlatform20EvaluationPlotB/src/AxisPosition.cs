/*
 * Positions an axis can take on a chart, or None.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public enum AxisPosition
    {
        Left,
        Bottom,
        Right,
        None
    }
}
