/*
 * Where a chart legend is placed, or Hidden to leave it out.
 */
namespace Solrato.Platform20.Common.JalviRo.Api
{
    public enum ChartLegendPosition
    {
        Hidden,
        Left,
        Right,
        Top,
        Bottom
    }
}
