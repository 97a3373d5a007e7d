/*
 * Plot curve grouping: by channel, all together, channel versus channel, custom, or flow cell.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot
{
    public enum PlotCurveGroupingMode
    {
        Channel,
        AllTogether,
        ChannelVsChannel,
        Custom,
        FlowCell,
    }
}
