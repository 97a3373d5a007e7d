using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization
{
    // please do not change the order of this enum: the order is exported to / imported from several XML files
    // just add to the end of it!
    public enum FlowPathSelection
    {
        /// <summary>
        /// Values are implicit, from None 0 up to FlowCell2ActivateDeactivateInFlowCell1 4.
        /// Inserting anywhere shifts every later number.
        /// </summary>
        None
        , FlowCell1
        , FlowCell2
        , BothInSeries
        , FlowCell2ActivateDeactivateInFlowCell1
    }
}
