using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity
{
    /// <summary>
    /// Represents a CommandPositionRow.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandPositionRowMapped : ICommandPositionRow
    {
        /// <summary>
        /// Gets or sets the command position row backing object.
        /// </summary>
        /// <value>
        /// The command position row backing object.
        /// </value>
        [DataMember]
        public ICommandPositionRow CommandPositionRowBackingObject { get; set; }

        /// <summary>
        /// Gets or sets the channels.
        /// </summary>
        /// <value>
        /// The channels.
        /// </value>
        [DataMember]
        public List<ICommandChannelCycleData> Channels { get; set; }

        /// <summary>
        /// Gets or sets the position row type.
        /// </summary>
        /// <value>
        /// The position row type.
        /// </value>
        [DataMember]
        public PositionRowType PositionRowType { get; set; }

        /// <summary>
        /// Gets or sets the inject number.
        /// </summary>
        /// <value>
        /// The inject number.
        /// </value>
        [DataMember]
        public int InjectNumber { get; set; }

        /// <summary>
        /// Gets or sets the position id.
        /// </summary>
        /// <value>
        /// The position id.
        /// </value>
        [DataMember]
        public int PositionId { get; set; }

        /// <summary>
        /// Gets or sets the contact time.
        /// </summary>
        /// <value>
        /// The contact time.
        /// </value>
        [DataMember]
        public int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets the mix fraction.
        /// </summary>
        /// <value>
        /// The mix fraction.
        /// </value>
        [DataMember]
        public int MixFraction { get; set; }

        /// <summary>
        /// Gets or sets the flow rate.
        /// </summary>
        /// <value>
        /// The flow rate.
        /// </value>
        [DataMember]
        public int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets the dissociation time.
        /// </summary>
        /// <value>
        /// The dissociation time.
        /// </value>
        [DataMember]
        public int DissociationTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CommandPositionRowMapped" /> is locked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if locked; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool PositionLocked { get; set; }
    }
}
