using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity
{
    /// <summary>
    /// The contract name CommandPositionRowEntity must stay unchanged for saved rows to bind to
    /// this class.
    /// </summary>
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    [DataContract(Name = "CommandPositionRowEntity")]
    public class CommandPositionRow : ICommandPositionRow
    {
        #region ICommandPositionRow Members


        /// <summary>
        /// Gets or sets the Channels attribute of the entity.
        /// </summary>
        [DataMember]
        public List<ICommandChannelCycleData> Channels { get; set; }

        /// <summary>
        /// PositionRowType, InjectNumber, PositionId and the time fields are plain value types, so
        /// any member missing from stored data reads as 0 or the enum's zero value.
        /// </summary>
        [DataMember]
        public PositionRowType PositionRowType { get; set; }

        [DataMember]
        public int InjectNumber { get; set; }

        /// <summary>
        /// Gets or sets the PositionId attribute of the entity.
        /// </summary>
        [DataMember]
        public int PositionId { get; set; }

        /// <summary>
        /// Gets or sets the ContactTime attribute of the entity.
        /// </summary>
        [DataMember]
        public int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets the MixFraction attribute of the entity.
        /// </summary>
        [DataMember]
        public int MixFraction { get; set; }

        /// <summary>
        /// Gets or sets the FlowRate attribute of the entity.
        /// </summary>
        [DataMember]
        public int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets the dissociation time of the position
        /// </summary>
        [DataMember]
        public int DissociationTime { get; set; }

        /// <summary>
        /// Gets or sets the PositionLocked attribute of the entity.
        /// </summary>
        [DataMember]
        public bool PositionLocked { get; set; }

        /// <summary>
        /// Gets or sets whether the position value has been imported.
        /// </summary>
        [DataMember]
        public bool IsImportedPosition { get; set; }

        #endregion
    }
}
