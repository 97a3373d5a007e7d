using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Immobilization
{
	/// <summary>
	/// Dictionary consisting of a FlowCell-sequence for each flowpath with a dedicated
	/// enum value as key.
	/// </summary>
	[CollectionDataContract(Name = "FlowPathFlowCellMapDictionary", ItemName = "Entry", KeyName = "Key", ValueName = "Value")]
	public class FlowPathFlowCellMapDictionary:Dictionary<FlowPathSelection, FlowPathValue>
	{
	}

	/// <summary>
	/// Abstract; only derived immobilization commands appear in stored files.
	/// </summary>
	[DataContract]
	public abstract class BaseImmobilizationCommand : BaseCommand
	{
		[DataMember]
		public CommandTypeImmobilization CommandImmobilizationType { get; set; }

		[DataMember]
		public virtual string ReportPointDefinition { get; set; }

		/// <summary>
		/// Maps each flow path selection to its ordered flow cells; entries are stored as Entry
		/// with Key and Value, per the collection contract above.
		/// </summary>
		[DataMember]
		public FlowPathFlowCellMapDictionary FlowPathCommandPathMap { get; set; }
	}
}
