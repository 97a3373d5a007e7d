/*
 * Marker styles for plotted points, drawn by PointView. Every base shape except InjectionMarker
 * also has a matching WithMarker variant.
 */
namespace Solrato.Platform20.Common.JalviRo.Api
{
    public enum ChartPointShape
    {
        PlotPoint,
        PlotPointControl,
        PlotPointSecondary,
        PlotPointControlSecondary,
        PlotPointExcluded,
        PlotPointExcludedWithMarker,
        PlotPointWithMarker,
        PlotPointAccepted,
        InjectionMarker,
        AffinityPoint,
        AffinityPointWithMarker,
        PlotPointSecondaryWithMarker,
        PlotPointControlSecondaryWithMarker,
        PlotPointAcceptedWithMarker,
        PlotPointControlWithMarker
    }
}
