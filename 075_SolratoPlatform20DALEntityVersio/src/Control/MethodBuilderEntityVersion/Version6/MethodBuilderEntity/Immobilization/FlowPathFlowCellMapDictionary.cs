/*
 * Maps each FlowPathSelection to exactly one FlowCellSelectionType; the attribute makes the
 * serializer write it as Entry elements, each with Key and Value children, under
 * FlowPathFlowCellMapDictionary.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization
{
  [CollectionDataContract(Name = "FlowPathFlowCellMapDictionary", ItemName = "Entry", KeyName = "Key",
      ValueName = "Value")]
  public class FlowPathFlowCellMapDictionary : Dictionary<FlowPathSelection, FlowCellSelectionType>
  {
  }
}
