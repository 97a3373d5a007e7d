/*
 * Holds two immobilization enums: flow path choices numbered from None at 0 to 4, and step kinds
 * Default, ContactTime and AimFor at 0 to 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Immobilization
{
    public enum FlowPathSelection 
    { 
        None,
        FlowCell1,
        FlowCell2,
        BothInSeries,
        FlowCell2ActivateDeactivateInFlowCell1
    }

    public enum ImmobilizationStepType 
    { 
        Default,
        ContactTime,
        AimFor
    }
}
