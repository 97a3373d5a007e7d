/*
 * Enumerates how plot curves are grouped; members number from zero in declaration order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot
{
    public enum PlotCurveGroupingModeDal
    {
        Channel,
        AllCurves,
        ChannelByChannel,
        Custom,
        FlowCell
    }
}
