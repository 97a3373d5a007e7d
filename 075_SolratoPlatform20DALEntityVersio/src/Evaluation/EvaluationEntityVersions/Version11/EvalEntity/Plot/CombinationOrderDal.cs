/*
 * Gives the order in which run, cycle, channel or flow cell, and curve are combined.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot
{
    public enum CombinationOrderDal
    {
        RunCycleChannelCurve = 0,
        RunChannelCycleCurve = 1,
        RunFlowcellCycleCurve = 2,
        RunCycleFlowcellCurve = 3
    }
}
