using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// A simple dictionary containing the mapping flow path -> flowcell
    /// </summary>
    [CollectionDataContract(Name = "FlowPathFlowCellMapDictionary", ItemName = "Entry", KeyName = "Key",
        ValueName = "Value")]
    public class FlowPathFlowCellMapDictionary : Dictionary<FlowPathSelection, FlowCellSelectionType>
    {
    }
}
