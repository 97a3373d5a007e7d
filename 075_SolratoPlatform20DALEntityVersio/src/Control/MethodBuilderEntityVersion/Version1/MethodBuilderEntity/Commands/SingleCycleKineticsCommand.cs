using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Defines the execution of the Single Cycle Kinetics command.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public sealed class SingleCycleKineticsCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets the concentrations per cycle.
        /// </summary>
        /// <value>
        /// The concentrations per cycle.
        /// </value>
        [DataMember]
        public int ConcentrationsPerCycle { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the solution is variable.
        /// </summary>
        /// <value>
        /// <c>true</c> the solution is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the molecular weight is variable.
        /// </summary>
        /// <value>
        /// <c>true</c> the molecular weight is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Gets or sets the name of the solution.
        /// </summary>
        /// <value>
        /// The name of the solution.
        /// </value>
        [DataMember]
        public override string SolutionName { get; set; }

        /// <summary>
        /// Gets or sets the molecular weight.
        /// </summary>
        /// <value>
        /// The molecular weight.
        /// </value>
        [DataMember]
        public override int MolecularWeight { get; set; }

        /// <summary>
        /// Gets or sets the contact time.
        /// </summary>
        /// <value>
        /// The contact time.
        /// </value>
        [DataMember]
        public override int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the contact time is variable.
        /// </summary>
        /// <value>
        /// <c>true</c> the contact time is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets the flow rate.
        /// </summary>
        /// <value>
        /// The flow rate.
        /// </value>
        [DataMember]
        public override int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the flow rate is variable.
        /// </summary>
        /// <value>
        ///   <c>true</c> the flow rate is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        /// <summary>
        /// Gets or sets the dissociation time.
        /// </summary>
        /// <value>
        /// The dissociation time.
        /// </value>
        [DataMember]
        public override int DissociationTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dissociation time is variable.
        /// </summary>
        /// <value>
        /// <c>true</c> the dissociation time is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override bool IsDissociationTimeVariable { get; set; }
    }
}
