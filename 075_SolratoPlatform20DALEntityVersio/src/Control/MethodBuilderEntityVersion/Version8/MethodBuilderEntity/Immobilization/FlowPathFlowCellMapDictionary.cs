/*
 * A dictionary from flow path to flow cell selection with its own collection contract, so each
 * pair is written as an Entry element with Key and Value children.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization
{
    [CollectionDataContract(
        Name = "FlowPathFlowCellMapDictionary", 
        ItemName = "Entry", 
        KeyName = "Key", 
        ValueName = "Value")]
    public class FlowPathFlowCellMapDictionary : Dictionary<FlowPathSelection, FlowCellSelectionType>
    {
    }
}
