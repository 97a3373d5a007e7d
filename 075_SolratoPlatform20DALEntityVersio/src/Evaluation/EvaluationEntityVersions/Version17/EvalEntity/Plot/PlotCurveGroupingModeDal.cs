/*
 * Plot grouping modes; Channel, not AllCurves, is 0 and the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot
{
    public enum PlotCurveGroupingModeDal
    {
        Channel,
        AllCurves,
        ChannelByChannel,
        Custom
    }
}
