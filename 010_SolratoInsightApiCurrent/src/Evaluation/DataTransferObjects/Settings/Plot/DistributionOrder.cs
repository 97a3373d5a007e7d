/*
 * Four orderings of run, channel or flowcell, cycle and curve for plot distribution.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot
{
    public enum DistributionOrder
    {
        RunChannelCycleCurve,
        RunCycleChannelCurve,
        RunFlowcellCycleCurve,
        RunCycleFlowcellCurve
    }
}
