/*
 * This is the single-cycle-kinetics variant of the mapped position row. It has the same set of
 * data members as CommandPositionRowMapped, and the same backing-row and channel list. It is a
 * separate contract type, so the serialized data records which variant was stored, and the two
 * stay distinct when read back. It is a pure data holder with no behaviour of its own.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity
{
    /// <summary>
    /// The KnownType list matches the one on CommandPositionRowMapped, so either row variant can be
    /// nested inside the other through the interface-typed members.
    /// </summary>
    [DataContract]
    [KnownType(typeof (CommandPositionRow))]
	[KnownType(typeof (CommandPositionRowMapped))]
	[KnownType(typeof (CommandPositionRowMappedSingleCycleKinetics))]
    [KnownType(typeof (CommandChannelCycleData))]
	[KnownType(typeof (CommandChannelCycleDataMapped))]
	[KnownType(typeof (CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandPositionRowMappedSingleCycleKinetics : ICommandPositionRow
    {
        [DataMember]
        public ICommandPositionRow CommandPositionRowBackingObject { get; set; }

        /// <summary>
        /// The items are interface-typed, so deserialization depends on the channel cycle data
        /// types declared above.
        /// </summary>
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
