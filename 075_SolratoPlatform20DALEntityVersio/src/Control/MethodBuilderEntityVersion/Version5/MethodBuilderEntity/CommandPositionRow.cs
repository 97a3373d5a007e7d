/*
 * One position row of a command: its channels, row type, inject number and position id, plus
 * contact time, mix fraction, flow rate, dissociation time and a lock flag. It implements
 * ICommandPositionRow so it can share a list with the two mapped row types.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity
{
    /// <summary>
    /// Stored under the contract name CommandPositionRowEntity rather than the class name, so
    /// renaming the class keeps existing data readable, while changing this Name would not.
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
    }
}
