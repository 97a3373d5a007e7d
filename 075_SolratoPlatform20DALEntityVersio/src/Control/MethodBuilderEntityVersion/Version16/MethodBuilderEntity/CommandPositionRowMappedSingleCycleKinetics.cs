/*
 * Holds one position row for a single-cycle-kinetics command as a data contract. It wraps another
 * row in CommandPositionRowBackingObject and carries its own per-channel cycle data plus
 * injection, timing, mix, flow and lock values. The graph is typed by interfaces, so reading it
 * back depends on the known-type list declared on the class.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity
{
    /// <summary>
    /// Registers the concrete row and channel classes so members typed as ICommandPositionRow or
    /// ICommandChannelCycleData can be read back as their real classes; a new implementation has to
    /// be listed here too or the serializer rejects it.
    /// </summary>
    [KnownType(typeof (CommandPositionRow))]
    [KnownType(typeof (CommandPositionRowMapped))]
    [KnownType(typeof (CommandPositionRowMappedSingleCycleKinetics))]
    [KnownType(typeof (CommandChannelCycleData))]
    [KnownType(typeof (CommandChannelCycleDataMapped))]
    [KnownType(typeof (CommandChannelCycleDataMappedSingleCycleKinetics))]
    [DataContract]
    public class CommandPositionRowMappedSingleCycleKinetics : ICommandPositionRow
    {
        /// <summary>
        /// Typed as the interface, so it can hold any listed row class, including another instance
        /// of this class.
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

        [DataMember]
        public bool IsImportedPosition { get; set; }
    }
}
