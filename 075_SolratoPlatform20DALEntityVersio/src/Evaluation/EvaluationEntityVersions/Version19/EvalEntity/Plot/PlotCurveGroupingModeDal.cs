/*
 * Lists plot curve grouping modes; Channel is 0, so it is the default value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot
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
