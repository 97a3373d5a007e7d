namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands;
    using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.Positions;

    /// <summary>
    /// Command channel cycle data object
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
    [Serializable]
    public class CommandChannelCycleDataMapped : ICommandChannelCycleData
    {
        /// <summary>
        /// Gets or sets the command channel cycle data backing object.
        /// </summary>
        /// <value>The command channel cycle data backing object.</value>
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        /// <summary>
        /// Gets or sets the solution post suffix.
        /// </summary>
        /// <value>The solution post suffix.</value>
        [DataMember]
        public string SolutionPostSuffix { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is channel used.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is channel used; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsChannelUsed { get; set; }

        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        /// <value>The command.</value>
        [DataMember]
        public BaseCommand Command { get; set; }

        /// <summary>
        /// Gets or sets the solution position.
        /// </summary>
        /// <value>The solution position.</value>
        [DataMember]
        public InjectPosition SolutionPosition { get; set; }
    }
}
