/*
 * Holds the same row fields as CommandPositionRow but adds a reference to another
 * ICommandPositionRow. Because that reference and the channel list are both typed by interface,
 * the KnownType list names all three row classes and all three channel classes the serializer may
 * have to resolve.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity
{
	[DataContract]
	[KnownType(typeof(CommandPositionRow))]
	[KnownType(typeof(CommandPositionRowMapped))]
	[KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
	[KnownType(typeof(CommandChannelCycleData))]
	[KnownType(typeof(CommandChannelCycleDataMapped))]
	[KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
	public class CommandPositionRowMapped : ICommandPositionRow
	{
		/// <summary>
		/// Typed as the interface, so it can point to any of the three row classes, including
		/// another mapped row; it is serialized in full as part of this row.
		/// </summary>
		[DataMember]
		public ICommandPositionRow CommandPositionRowBackingObject { get; set; }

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
