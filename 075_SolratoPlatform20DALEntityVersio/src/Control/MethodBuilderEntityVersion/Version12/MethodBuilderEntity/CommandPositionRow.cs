using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity
{
    /// <summary>
    /// Command position row.
    /// </summary>
    [DataContract(Name = "CommandPositionRowEntity")]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    [KnownType(typeof(CommandChannelCycleData))]
    public class CommandPositionRow : ICommandPositionRow
    {
        #region Properties

        /// <summary>
        /// Gets or sets the channels.
        /// </summary>
        [DataMember]
        public List<ICommandChannelCycleData> Channels { get; set; }

        /// <summary>
        /// Gets or sets the type of the step.
        /// </summary>
        /// <value>The type of the step.</value>
        [DataMember]
        public PositionRowType PositionRowType { get; set; }

        /// <summary>
        /// Gets or sets the inject number.
        /// </summary>
        /// <value>The inject number.</value>
        [DataMember]
        public int InjectNumber { get; set; }

        /// <summary>
        /// Gets or sets the position id. Unique for the position.
        /// </summary>
        /// <value>The position ID.</value>
        [DataMember]
        public int PositionId { get; set; }

        /// <summary>
        /// Gets or sets the contact time.
        /// </summary>
        [DataMember]
        public int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets the Mix Fraction.
        /// </summary>
        [DataMember]
        public int MixFraction { get; set; }

        /// <summary>
        /// Gets or sets the flow rate.
        /// </summary>
        [DataMember]
        public int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets the dissociation time.
        /// </summary>
        [DataMember]
        public int DissociationTime { get; set; }

        /// <summary>
        /// If true, The position can't be changed any more by the user.
        /// </summary>
        [DataMember]
        public bool PositionLocked { get; set; }

        /// <summary>
        /// If true, the Row has been imported from an outside sample info file
        /// </summary>
        [DataMember]
        public bool IsImportedPosition { get; set; }
        
        #endregion
    }
}
