/*
 * Carries the same row fields as CommandPositionRow plus a backing ICommandPositionRow that it
 * wraps. Its channels may hold any of the three channel types, and the backing row may be a plain
 * CommandPositionRow; all of these are registered as known types.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    [KnownType(typeof(CommandPositionRow))]
    public class CommandPositionRowMapped : ICommandPositionRow
    {
        /// <summary>
        /// Declared by interface, so the stored row's concrete type is written with the data and
        /// has to be a known type when read back.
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
    }
}
