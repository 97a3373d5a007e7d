/*
 * One inject position row of a command: which position and inject number it uses, timing, mix
 * fraction and flow rate values stored as integers, lock and import flags, and the per-channel
 * data in Channels.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity
{
    /// <summary>
    /// The contract name differs from the class name, so stored data uses CommandPositionRowEntity;
    /// changing this name stops existing data from being read, while renaming the class does not.
    /// </summary>
    [DataContract(Name = "CommandPositionRowEntity")]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandPositionRow : ICommandPositionRow
    {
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
