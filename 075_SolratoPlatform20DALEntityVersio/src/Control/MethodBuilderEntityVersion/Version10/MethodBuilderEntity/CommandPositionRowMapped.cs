using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity
{
    using System.Collections.Generic;

    using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity;

    /// <summary>Position override row in the command builder.</summary>
    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    [KnownType(typeof(CommandPositionRow))]
    public class CommandPositionRowMapped : ICommandPositionRow
    {
        /// <summary>Gets or sets the command position row backing object.</summary>
        /// <value>The command position row backing object. </value>
        [DataMember]
        public ICommandPositionRow CommandPositionRowBackingObject { get; set; }

        /// <summary>Gets or sets the channels.</summary>
        /// <value>The channels.</value>
        [DataMember]
        public List<ICommandChannelCycleData> Channels { get; set; }

        /// <summary>Gets or sets the type of the position row.</summary>
        /// <value>The type of the position row.</value>
        [DataMember]
        public PositionRowType PositionRowType { get; set; }

        /// <summary>Gets or sets the inject number.</summary>
        /// <value>The inject number.</value>
        [DataMember]
        public int InjectNumber { get; set; }

        /// <summary>Gets or sets the position number.</summary>
        /// <value>The position number.</value>
        [DataMember]
        public int PositionId { get; set; }

        /// <summary>Gets or sets the contact time.</summary>
        /// <value>The contact time.</value>
        [DataMember]
        public int ContactTime { get; set; }

        /// <summary>Gets or sets the mix fraction.</summary>
        /// <value>The mix fraction.</value>
        [DataMember]
        public int MixFraction { get; set; }

        /// <summary>Gets or sets the flow rate.</summary>
        /// <value>The flow rate.</value>
        [DataMember]
        public int FlowRate { get; set; }

        /// <summary>Gets or sets the dissociation time.</summary>
        /// <value>The dissociation time.</value>
        [DataMember]
        public int DissociationTime { get; set; }

        /// <summary>Gets or sets the position locked.</summary>
        /// <value>The position locked.</value>
        [DataMember]
        public bool PositionLocked { get; set; }

        /// <summary>Gets or sets whether this is an imported position row.</summary>
        /// <value>true if this object is imported position, false if not.</value>
        [DataMember]
        public bool IsImportedPosition { get; set; }
    }
}
