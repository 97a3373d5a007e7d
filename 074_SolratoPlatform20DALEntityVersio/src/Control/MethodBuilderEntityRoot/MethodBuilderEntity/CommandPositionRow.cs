/*
 * Holds one position row of a command: the per-channel data, row type, inject number, position
 * identifier, timing and flow settings, and the lock and import flags. Its Channels list may mix
 * plain and mapped channel data, so all three channel data classes are registered. It serializes
 * under the contract name CommandPositionRowEntity rather than the class name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
    /// <summary>
    /// <see cref="ICommandPositionRow"/>
    /// </summary>
    [DataContract(Name = "CommandPositionRowEntity")]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandPositionRow : ICommandPositionRow
    {
        /// <summary>
        /// Entries are typed by interface, so only the channel data classes named in the known
        /// types can be read back. No constructor creates the list.
        /// </summary>
        [DataMember]
        public List<ICommandChannelCycleData> Channels { get; set; }
        [DataMember]
        public Control.MethodBuilderEntityRoot.PositioningEntity.PositionRowType PositionRowType { get; set; }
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
        /// <summary>
        /// Whether the row is an imported position row, that is the positionId isn't from library
        /// </summary>
        [DataMember]
        public bool IsImportedPosition { get; set; }
    }
}
