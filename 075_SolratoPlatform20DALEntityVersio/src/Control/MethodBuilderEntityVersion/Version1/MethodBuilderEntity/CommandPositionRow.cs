using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.PositioningEntity;

#region Code Documentation Rules
// Code documentation is provided in source file CodeDocumentationRules.cs in Platform namespace
#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity
{
    /// <summary>
    /// Entity class for command position row.
    /// </summary>
    [DataContract(Name = "CommandPositionRowEntity")]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]

    public class CommandPositionRow
    {
        /// <summary>
        /// Gets or sets channel data.
        /// </summary>
        [DataMember]
        public List<ICommandChannelCycleData> Channels { get; set; }

        /// <summary>
        /// Gets or sets position row type.
        /// </summary>
        [DataMember]
        public PositionRowType PositionRowType { get; set; }

        /// <summary>
        /// Gets or sets number of injections.
        /// </summary>
        [DataMember]
        public int InjectNumber { get; set; }

        /// <summary>
        /// Gets or sets position ID.
        /// </summary>
        [DataMember]
        public int PositionId { get; set; }

        /// <summary>
        /// Gets or sets contact time for inject command.
        /// </summary>
        [DataMember]
        public int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets mix fraction.
        /// </summary>
        [DataMember]
        public int MixFraction { get; set; }

        /// <summary>
        /// Gets or sets flow rate for inject commands.
        /// </summary>
        [DataMember]
        public int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets dissociation time for inject commands.
        /// </summary>
        [DataMember]
        public int DissociationTime { get; set; }

        /// <summary>
        /// Gets or sets position locked status.
        /// </summary>
        [DataMember]
        public bool PositionLocked { get; set; }
    }//class CommandPositionRow
}
