using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Represents an SingleCycleKineticsCommand.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleData))]
    public sealed class SingleCycleKineticsCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets the concentration per cycle.
        /// </summary>
        /// <value>
        /// The concentration per cycle.
        /// </value>
        [DataMember]
        public int ConcentrationsPerCycle { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this position is variable.
        /// </summary>
        /// <value>
        /// True if the variable is variable; otherwise false.
        /// </value>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this position is variable.
        /// </summary>
        /// <value>
        /// True if the variable is variable; otherwise false.
        /// </value>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Gets or sets the type of the solution.
        /// </summary>
        /// <value>
        /// The type of the solution.
        /// </value>
        [DataMember]
        public override string SolutionName { get; set; }

        /// <summary>
        /// Gets or sets the Contact Time.
        /// </summary>
        /// <value>
        /// The Contact Time.
        /// </value>
        [DataMember]
        public override int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [contact time variable].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [contact time variable]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets the Flow Rate in ul/min.
        /// </summary>
        /// <value>
        /// Flow rate in ul/min.
        /// </value>
        [DataMember]
        public override int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this position is variable.
        /// </summary>
        /// <value>
        /// True if the variable is variable; otherwise false.
        /// </value>
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        /// <summary>
        /// Gets or sets the Dissociation Time.
        /// </summary>
        /// <value>
        /// The Dissociation Time.
        /// </value>
        [DataMember]
        public override int DissociationTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this position is variable.
        /// </summary>
        /// <value>
        /// True if the variable is variable; otherwise false.
        /// </value>
        [DataMember]
        public override bool IsDissociationTimeVariable { get; set; }
    }
}
