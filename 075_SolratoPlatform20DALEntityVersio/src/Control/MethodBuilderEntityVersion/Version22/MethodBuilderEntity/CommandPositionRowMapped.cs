using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity
{
    /// <summary>
    /// This class represents the AssayStepCycleRun.CommandCycleData.CommandPositionRow,
    /// by serializing as source CommandPositionRow.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandPositionRowMapped))]
    [KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandPositionRowMapped : ICommandPositionRow
    {

        #region Properties

        /// <summary>
        /// The command position row this row is mapped from.
        /// </summary>
        [DataMember]
        public ICommandPositionRow CommandPositionRowBackingObject { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRow.Channels"/>
        /// </summary>
        [DataMember]
        public List<ICommandChannelCycleData> Channels { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRow.PositionRowType"/>
        /// </summary>
        [DataMember]
        public PositionRowType PositionRowType { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRow.InjectNumber"/>
        /// </summary>
        [DataMember]
        public int InjectNumber { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRow.PositionId"/>
        /// </summary>
        [DataMember]
        public int PositionId { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRow.ContactTime"/>
        /// </summary>
        [DataMember]
        public int ContactTime { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRow.MixFraction"/>
        /// </summary>
        [DataMember]
        public int MixFraction { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRow.FlowRate"/>
        /// </summary>
        [DataMember]
        public int FlowRate { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRow.DissociationTime"/>
        /// </summary>
        [DataMember]
        public int DissociationTime { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRow.IncubationTime"/>
        /// </summary>
        [DataMember]
        public int IncubationTime { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRow.DepositionVolume"/>
        /// </summary>
        [DataMember]
        public double DepositionVolume { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRow.PositionLocked"/>
        /// </summary>
        [DataMember]
        public bool PositionLocked { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRow.IsImportedPosition"/>
        /// </summary>
        [DataMember]
        public bool IsImportedPosition { get; set; }
        #endregion


    }
}
