/*
 * Holds a serializable position row that wraps a backing ICommandPositionRow and also keeps its
 * own values for the same fields that CommandPositionRow has. No getter reads the backing object,
 * so the two can hold different values. The KnownType list lets the serializer restore the
 * concrete row and channel-data classes behind the interface-typed members.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity
{
    /// <summary>
    /// A mapped Object for a command position row,
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    [KnownType(typeof(CommandChannelCycleData))]
    public class CommandPositionRowMapped : ICommandPositionRow
    {
        #region Properties

        /// <summary>
        /// Gets or sets the command position row backing object.
        /// </summary>
        [DataMember]
        public ICommandPositionRow CommandPositionRowBackingObject { get; set; }

        /// <summary>
        /// Null until assigned, because no constructor creates the list, so a caller must set it
        /// before adding channels.
        /// </summary>
        [DataMember]
        public List<ICommandChannelCycleData> Channels { get; set; }
        [DataMember]
        public PositionRowType PositionRowType { get; set; }
        [DataMember]
        public int InjectNumber { get; set; }
        [DataMember]
        public int PositionId { get; set; }
        /// <summary>
        /// No range check is made, so any int stored here is serialized as is.
        /// </summary>
        [DataMember]
        public int ContactTime { get; set;}
        [DataMember]
        public int MixFraction { get; set;}
        [DataMember]
        public int FlowRate { get; set; }
        [DataMember]
        public int DissociationTime { get; set; }
        /// <summary>
        /// Only a stored flag, because nothing in this class blocks changes when it is true.
        /// </summary>
        [DataMember]
        public bool PositionLocked { get; set; }
        [DataMember]
        public bool IsImportedPosition { get; set; }

        #endregion
    }
}
