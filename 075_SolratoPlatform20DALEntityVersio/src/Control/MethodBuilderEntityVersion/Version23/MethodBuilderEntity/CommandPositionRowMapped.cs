/*
 * Represents a position row that wraps another ICommandPositionRow as a backing object while
 * carrying its own full set of row values and channel list. The known types cover the three row
 * classes the backing object may be and the three channel data classes a Channels entry may be.
 */
using System.Runtime.Serialization;
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandPositionRow))]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandPositionRowMapped))]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics))]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandChannelCycleData))]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandChannelCycleDataMapped))]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandPositionRowMapped : ICommandPositionRow
    {
        /// <summary>
        /// The wrapped row and the values below are stored separately as plain auto-properties.
        /// Changing the backing row leaves this row's own values unchanged, and changing these
        /// values leaves the backing row unchanged.
        /// </summary>
        [DataMember]
        public ICommandPositionRow CommandPositionRowBackingObject { get; set; }
        [DataMember]
        public List<ICommandChannelCycleData> Channels { get; set; }
        [DataMember]
        public Version23.PositioningEntity.PositionRowType PositionRowType { get; set; }
        [DataMember]
        public Int32 InjectNumber { get; set; }
        [DataMember]
        public Int32 PositionId { get; set; }

        [DataMember]
        public Int32 ContactTime { get; set; }

        [DataMember]
        public Int32 MixFraction { get; set; }

        [DataMember]
        public Int32 FlowRate { get; set; }

        [DataMember]
        public Int32 DissociationTime { get; set; }

        [DataMember]
        public Int32 IncubationTime { get; set; }

        [DataMember]
        public double DepositionVolume { get; set; }

        [DataMember]
        public bool PositionLocked { get; set; }
        [DataMember()]
        public bool IsImportedPosition { get; set; }
    }
}
