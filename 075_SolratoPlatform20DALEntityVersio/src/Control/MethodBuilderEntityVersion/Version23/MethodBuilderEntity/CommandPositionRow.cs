/*
 * Describes one position row of a command: its row type, inject number, position id, per-channel
 * data, per-row timing, flow, mix fraction and deposition volume, plus lock and import flags.
 * Stored data identifies it by the contract name CommandPositionRowEntity, not by the class name.
 * Channels is a list of ICommandChannelCycleData, so the known types name the three channel data
 * classes an entry may be.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity
{
    [DataContract(Name = "CommandPositionRowEntity")]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandPositionRow : ICommandPositionRow
    {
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
