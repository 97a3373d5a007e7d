/*
 * Flow path choices, from None at 0 to FlowCell2ActivateDeactivateInFlowCell1 at 4, with values
 * taken from position.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization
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
