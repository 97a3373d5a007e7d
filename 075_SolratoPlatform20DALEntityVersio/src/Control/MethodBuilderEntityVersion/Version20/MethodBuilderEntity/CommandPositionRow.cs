/*
 * Serializable row of position data for one command, with its per-channel cycle entries in
 * Channels. Because Channels is typed by interface, the KnownType attributes name the three
 * concrete channel-cycle classes the serializer may meet.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity
{
    /// <summary>
    /// Stored under the contract name CommandPositionRowEntity, not the class name, so changing
    /// Name stops earlier saved rows from being read.
    /// </summary>
    [DataContract(Name = "CommandPositionRowEntity")]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandPositionRow :ICommandPositionRow
    {
        /// <summary>
        /// Each element's runtime type must be one of the KnownType classes above for serialization
        /// to succeed.
        /// </summary>
        [DataMember]
        public List<ICommandChannelCycleData> Channels { get; set; }

        [DataMember]
        public PositionRowType PositionRowType { get; set; }

        [DataMember]
        public int InjectNumber { get; set; }

        //
        // Following 3 properties used for report point per channel background corrected
        //
        /// <summary>
        /// PositionId (where to report and correct report, set on the command not on channel-cycle)
        /// </summary>
        [DataMember]
        public int PositionId { get; set; }

        [DataMember]
        public int ContactTime { get; set; }

        [DataMember]
        public int MixFraction { get; set; }

        // for dissociate command.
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
