/*
 * Chooses a flow path for immobilization; None is pinned to 0, the value of an unset field, and is
 * the key type of the flow path map.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization
{
    public enum FlowPathSelection
    {
        None = 0, FlowCell1, FlowCell2, BothInSeries, FlowCell2ActivateDeactivateInFlowCell1
    }
}
