/*
 * Dictionary serialized under fixed names, each pair as an Entry with Key and Value children, so
 * the stored XML doesn't depend on the generic arguments.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization
{
    [CollectionDataContract(Name = "FlowPathFlowCellMapDictionary", ItemName = "Entry", KeyName = "Key", ValueName = "Value")]
    public class FlowPathFlowCellMapDictionary : Dictionary<FlowPathSelection, FlowCellSelectionType>
    {
    }
}
