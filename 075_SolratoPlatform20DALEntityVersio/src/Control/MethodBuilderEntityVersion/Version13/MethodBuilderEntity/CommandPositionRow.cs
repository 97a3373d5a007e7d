/*
 * Represents one position row of a command: its channel entries plus injection number, position
 * id, contact time, mix fraction, flow rate, dissociation time and lock and import flags. Rows are
 * stored through ICommandPositionRow, and channels through ICommandChannelCycleData.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity
{
	/// <summary>
	/// The stored contract name differs from the class name, so renaming the class is harmless but
	/// changing this name stops existing data from being read.
	/// </summary>
	[DataContract(Name = "CommandPositionRowEntity")]
	[KnownType(typeof(CommandChannelCycleData))]
	[KnownType(typeof(CommandChannelCycleDataMapped))]
	[KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
	public class CommandPositionRow : ICommandPositionRow
	{
		[DataMember]
		public List<ICommandChannelCycleData> Channels { get; set; }

		[DataMember]
		public PositionRowType PositionRowType { get; set; }

		[DataMember]
		public int InjectNumber { get; set; }

		[DataMember]
		public int PositionId { get; set; }

		[DataMember]
		public int ContactTime { get; set; }

		[DataMember]
		public int MixFraction { get; set; }

		[DataMember]
		public int FlowRate { get; set; }

		[DataMember]
		public int DissociationTime { get; set; }

		[DataMember]
		public bool PositionLocked { get; set; }

		[DataMember]
		public bool IsImportedPosition { get; set; }

	}
}
