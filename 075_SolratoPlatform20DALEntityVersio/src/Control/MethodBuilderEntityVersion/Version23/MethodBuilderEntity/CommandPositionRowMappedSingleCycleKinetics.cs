/*
 * Represents a single cycle kinetics position row that wraps another ICommandPositionRow and keeps
 * its own row values and channel list next to it. The known types cover the three row classes the
 * backing object may be and the three channel data classes a Channels entry may be.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandPositionRow))]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandPositionRowMapped))]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandPositionRowMappedSingleCycleKinetics))]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandChannelCycleData))]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandChannelCycleDataMapped))]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandPositionRowMappedSingleCycleKinetics : ICommandPositionRow
    {
        /// <summary>
        /// The backing row is stored independently of the values below, so changing one does not
        /// update the other.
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
        /// <summary>
        /// Unlike CommandPositionRow and CommandPositionRowMapped, this class has no IncubationTime
        /// or DepositionVolume members, so those values are neither stored nor read for rows of
        /// this type.
        /// </summary>
        [DataMember]
        public bool PositionLocked { get; set; }
        [DataMember()]
        public bool IsImportedPosition { get; set; }

    }
}
