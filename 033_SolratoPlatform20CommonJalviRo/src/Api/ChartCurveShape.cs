/*
 * Line styles that curves, calculated curves and boundary lines can be drawn with.
 */
namespace Solrato.Platform20.Common.JalviRo.Api
{

    public enum ChartCurveShape
    {
        Line,
        LineExcluded,
        LineWithMarker,
        LineExcludedWithMarker,
        MediumDistanceDashed,
        LargeDistanceDashed
    }
}
