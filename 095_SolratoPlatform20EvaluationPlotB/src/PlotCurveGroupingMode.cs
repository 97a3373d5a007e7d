/*
 * How plot curves are grouped; PlotChartAxisSettings gives ChannelByChannel its own axes.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public enum PlotCurveGroupingMode
    {
        Channel,
        AllCurves,
        ChannelByChannel,
        Custom
    }
}
