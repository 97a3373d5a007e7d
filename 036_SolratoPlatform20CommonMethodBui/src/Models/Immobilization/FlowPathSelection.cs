/*
 * Immobilization flow paths: none, a single flow cell, both in series, or a mixed setup.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization
{
    public enum FlowPathSelection
    {
        None,
        FlowCell1,
        FlowCell2,
        BothInSeries,
        FlowCell2ActivateDeactivateInFlowCell1
    }
}
