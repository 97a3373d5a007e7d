namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands;
    using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity.Positions;


    /// <summary>
    /// Command channel cycle data object
    /// </summary>
    [DataContract]
    [Serializable]
    public class CommandChannelCycleData : ICommandChannelCycleData
    {
        /// <summary>
        /// Gets or sets the custom variables.
        /// </summary>
        /// <value>The custom variables.</value>
        [DataMember]
        public List<CustomVariable> CustomVariableValues { get; set; }

        /// <summary>
        /// Gets or sets the channel number.
        /// </summary>
        /// <value>The channel index.</value>
        [DataMember]
        public int ChannelNumber { get; set; }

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

        /// <summary>
        /// Gets or sets a value indicating whether this instance is channel used.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is channel used; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsChannelUsed { get; set; }

        /// <summary>
        /// Gets or sets the name of the solution.
        /// </summary>
        /// <value>
        /// The name of the solution.
        /// </value>
        [DataMember]
        public string SolutionName { get; set; }

        /// <summary>
        /// Gets or sets the concentration.
        /// </summary>
        /// <value>The concentration.</value>
        [DataMember]
        public double? Concentration { get; set; }

        /// <summary>
        /// Gets or sets the dilution.
        /// </summary>
        /// <value>The dilution.</value>
        [DataMember]
        public double? Dilution { get; set; }

        /// <summary>
        /// Gets or sets the molecular weight.
        /// </summary>
        /// <value>The molecular weight.</value>
        [DataMember]
        public double? MolecularWeight { get; set; }
    }
}
