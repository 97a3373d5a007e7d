namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    /// <summary>
    /// Order in which curves are laid out along a distribution axis.
    /// </summary>
    public enum DistributionOrder
    {
        RunChannelCycleCurve,   // this is the default value
        RunCycleChannelCurve,
        RunFlowcellCycleCurve,
        RunCycleFlowcellCurve
    }
}
