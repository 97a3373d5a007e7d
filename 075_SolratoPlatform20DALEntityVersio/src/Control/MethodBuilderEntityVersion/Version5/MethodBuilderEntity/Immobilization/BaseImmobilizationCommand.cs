/*
 * The base contract for immobilization commands: a type, a report point definition, and a map from
 * each flow path to a flow cell selection.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Immobilization
{
	[DataContract]
	public abstract class BaseImmobilizationCommand : BaseCommand
	{
		[DataMember]
		public CommandTypeImmobilization CommandImmobilizationType { get; set; }

		[DataMember]
		public virtual string ReportPointDefinition { get; set; }

		[DataMember]
		public FlowPathFlowCellMapDictionary FlowPathCommandPathMap { get; set; }
	}

	/// <summary>
	/// Entries are written as Entry elements with Key and Value children. Each FlowPathSelection
	/// key can appear only once.
	/// </summary>
	[CollectionDataContract(Name = "FlowPathFlowCellMapDictionary", ItemName = "Entry", KeyName = "Key", ValueName = "Value")]
	public class FlowPathFlowCellMapDictionary : Dictionary<FlowPathSelection, FlowCellSelectionType>
	{
	}
}
