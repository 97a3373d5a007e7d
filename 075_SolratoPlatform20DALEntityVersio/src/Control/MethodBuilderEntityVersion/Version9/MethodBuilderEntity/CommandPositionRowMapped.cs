/*
 * Position row that wraps another ICommandPositionRow and repeats the full set of row values and
 * channels alongside it, matching CommandPositionRow member for member apart from the extra
 * backing reference.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity
{
    /// <summary>
    /// CommandPositionRow is listed so a plain row can be stored as the backing object; the channel
    /// data types are needed because Channels holds interface references.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandPositionRowMapped : ICommandPositionRow
    {
        /// <summary>
        /// Values in this object and in the backing row are stored independently; the class neither
        /// copies nor compares them.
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
