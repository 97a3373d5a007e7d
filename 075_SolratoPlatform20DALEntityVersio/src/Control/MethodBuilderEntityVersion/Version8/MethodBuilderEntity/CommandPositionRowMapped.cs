using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity
{
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    [KnownType(typeof(CommandPositionRow))]
    [DataContract]
    public class CommandPositionRowMapped : ICommandPositionRow
    {
        #region ICommandPositionRow Members

        /// <summary>
        /// Gets or sets the command position row backing object.
        /// </summary>
        [DataMember]
        public ICommandPositionRow CommandPositionRowBackingObject { get; set; }

        /// <summary>
        /// Gets or sets the Channels attribute of the entity.
        /// </summary>
        [DataMember]
        public List<ICommandChannelCycleData> Channels { get; set; }

        /// <summary>
        /// These fields copy the CommandPositionRow layout and hold their own values. Nothing shown
        /// here reads them from CommandPositionRowBackingObject.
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
