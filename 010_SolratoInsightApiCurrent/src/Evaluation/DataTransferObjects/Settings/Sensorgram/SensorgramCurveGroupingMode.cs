/*
 * Sensorgram curve grouping: channel, cycle, no grouping, custom, or flow cell; Channel (0) is the
 * default.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Sensorgram
{
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]

    public enum SensorgramCurveGroupingMode
    {
        Channel,
        Cycle,
        NoGrouping,
        Custom,
        FlowCell
    }
}
