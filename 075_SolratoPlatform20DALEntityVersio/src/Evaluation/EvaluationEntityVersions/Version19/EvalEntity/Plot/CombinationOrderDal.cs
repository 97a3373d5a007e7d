/*
 * Four orderings of run, cycle, channel or flowcell, and curve, numbered 0 to 3.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot
{
    public enum CombinationOrderDal
    {
        RunCycleChannelCurve,

        RunChannelCycleCurve,

        RunFlowcellCycleCurve,
        
        RunCycleFlowcellCurve
    }
}
