/*
 * Chooses how plot curves are grouped: by channel, all together, channel by channel, or custom.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot
{
    public enum PlotCurveGroupingModeDal
    {
        Channel = 0,
        AllCurves = 1,
        ChannelByChannel = 2,
        Custom = 3
    }
}
