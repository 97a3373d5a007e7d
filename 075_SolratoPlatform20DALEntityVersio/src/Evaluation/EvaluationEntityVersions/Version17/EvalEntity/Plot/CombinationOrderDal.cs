/*
 * Four combination orders, 0 to 3, each listing its levels from Run to Curve.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot
{
    public enum CombinationOrderDal
    {
        RunCycleChannelCurve,
        RunChannelCycleCurve,
        RunFlowcellCycleCurve,
        RunCycleFlowcellCurve
    }
}
