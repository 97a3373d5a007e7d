/*
 * Dictionary from flow path to flow cell, stored as Entry elements with Key and Value children
 * whose names are fixed by the attribute.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization
{
	[CollectionDataContract(Name = "FlowPathFlowCellMapDictionary", ItemName = "Entry", KeyName = "Key", ValueName = "Value")]
	public class FlowPathFlowCellMapDictionary : Dictionary<FlowPathSelection, FlowCellSelectionType>
	{
		#region constructors
		public FlowPathFlowCellMapDictionary()
		{ }
		#endregion
	}
}
