/*
 * Two nesting orders for run, cycle, channel and curve; RunCycleChannelCurve is 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot
{
    public enum CombinationOrderDal
    {
        RunCycleChannelCurve,
        RunChannelCycleCurve
    }
}
