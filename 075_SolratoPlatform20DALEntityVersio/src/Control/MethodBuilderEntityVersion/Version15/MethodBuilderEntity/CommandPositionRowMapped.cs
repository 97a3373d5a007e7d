/*
 * A serializable position row that implements ICommandPositionRow. It can wrap another row through
 * CommandPositionRowBackingObject while also holding its own row settings and a list of
 * per-channel cycle data. Every member is a plain auto-property marked as a data member, so the
 * class has no logic. Its values are read and written only through the data contract serializer.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity
{
    /// <summary>
    /// The KnownType list lets the serializer resolve the concrete row and channel types stored in
    /// the interface-typed members below. Removing an entry stops data holding that type from
    /// deserializing.
    /// </summary>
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
        /// This member is typed as the interface, so it can hold any of the row classes listed
        /// above, including another mapped row, or be null.
        /// </summary>
        [DataMember]
        public ICommandPositionRow CommandPositionRowBackingObject { get; set; }

        /// <summary>
        /// The list items are typed as ICommandChannelCycleData, so each entry must be one of the
        /// channel types listed as known types.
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
