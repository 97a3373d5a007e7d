using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity
{
    /// <summary>
    /// This class represents the AssayStepCycleRun.CommandCycleData.CommandPositionRow,
    /// by serializing a CommandPositionRowMapped which represents the source.
    /// </summary>
    [DataContract(Name = "CommandPositionRowEntity")]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandPositionRow : ICommandPositionRow
    {
        #region Properties

        /// <summary>
        /// <see cref="CommandPositionRowMapped.Channels"/>
        /// </summary>
        [DataMember]
        public List<ICommandChannelCycleData> Channels { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRowMapped.PositionRowType"/>
        /// </summary>
        [DataMember]
        public PositionRowType PositionRowType { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRowMapped.InjectNumber"/>
        /// </summary>
        [DataMember]
        public int InjectNumber { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRowMapped.PositionId"/>
        /// </summary>
        [DataMember]
        public int PositionId { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRowMapped.ContactTime"/>
        /// </summary>
        [DataMember]
        public int ContactTime { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRowMapped.MixFraction"/>
        /// </summary>
        [DataMember]
        public int MixFraction { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRowMapped.FlowRate"/>
        /// </summary>
        [DataMember]
        public int FlowRate { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRowMapped.DissociationTime"/>
        /// </summary>
        [DataMember]
        public int DissociationTime { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRowMapped.IncubationTime"/>
        /// </summary>
        [DataMember]
        public int IncubationTime { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRowMapped.DepositionVolume"/>
        /// </summary>
        [DataMember]
        public double DepositionVolume { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRowMapped.PositionLocked"/>
        /// </summary>
        [DataMember]
        public bool PositionLocked { get; set; }

        /// <summary>
        /// <see cref="CommandPositionRowMapped.IsImportedPosition"/>
        /// </summary>
        [DataMember]
        public bool IsImportedPosition { get; set; }
        #endregion

    }
}
