using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Immobilization
{
    // please do not change the order of this enum: the order is exported to / imported from several XML files
    // just add to the end of it!
    public enum FlowPathSelection
    {
        /// <summary>
        /// None is 0 and BothInSeries is 3. Values are implicit, so any insertion renumbers every
        /// member after it.
        /// </summary>
        None
        , FlowCell1
        , FlowCell2
        , BothInSeries
        , FlowCell2ActivateDeactivateInFlowCell1
    }
}
