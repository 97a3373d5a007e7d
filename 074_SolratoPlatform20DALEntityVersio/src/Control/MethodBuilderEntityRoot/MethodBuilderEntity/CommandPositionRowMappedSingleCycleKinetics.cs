/*
 * A serializable position row that implements ICommandPositionRow with its own auto-properties and
 * also holds a second row object in CommandPositionRowBackingObject. No value is forwarded between
 * the two, so each must be set on its own. The known-type list covers the three row types and
 * three channel-data types that may appear where interface-typed members are read.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
	[DataContract]
	[KnownType(typeof(CommandPositionRow))]
	[KnownType(typeof(CommandPositionRowMapped))]
	[KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
	[KnownType(typeof(CommandChannelCycleData))]
	[KnownType(typeof(CommandChannelCycleDataMapped))]
	[KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
	public class CommandPositionRowMappedSingleCycleKinetics : ICommandPositionRow
	{
		/// <summary>
		/// Typed as the interface, so the stored object's concrete type must be one of the known
		/// types above.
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
