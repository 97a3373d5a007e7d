/*
 * Single cycle kinetics counterpart of CommandPositionRowMapped: it wraps a backing
 * ICommandPositionRow and holds the same row values and channel list, with the same member layout
 * under its own type name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity
{
    /// <summary>
    /// The known types are the same as those of CommandPositionRowMapped, so a plain
    /// CommandPositionRow can serve as the backing row and any of the three channel data types can
    /// fill Channels.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandPositionRowMappedSingleCycleKinetics : ICommandPositionRow
    {
        /// <summary>
        /// Serialized together with this row; the backing row's own values may differ from those
        /// held here.
        /// </summary>
        [DataMember] public ICommandPositionRow CommandPositionRowBackingObject { get; set; }
        [DataMember] public List<ICommandChannelCycleData> Channels { get; set; }
        [DataMember] public PositionRowType PositionRowType { get; set; }
        [DataMember] public int InjectNumber { get; set; }
        [DataMember] public int PositionId { get; set; }
        [DataMember] public int ContactTime { get; set; }
        [DataMember] public int MixFraction { get; set; }
        [DataMember] public int FlowRate { get; set; }
        [DataMember] public int DissociationTime { get; set; }
        [DataMember] public bool PositionLocked { get; set; }
        [DataMember] public bool IsImportedPosition { get; set; }
    }
}
