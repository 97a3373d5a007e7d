using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Single Cycle Kinetics command. This command allows the user to run
    /// a single cycle and get kinetic results by
    /// injecting a series of analytes over that surface without regeneration.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleData))]
    public sealed class SingleCycleKineticsCommand : BaseCommand
    {
        /// <summary>
        /// The total number of concentrations to run per cycle.
        /// </summary>
        [DataMember]
        public int ConcentrationsPerCycle { get; set; }

        /// <summary>
        /// Is this a variable
        /// </summary>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Is molecular weight variable
        /// </summary>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// MolecularWeight
        /// </summary>
        [DataMember]
        public double? MolecularWeight { get; set; }

        /// <summary>
        /// The sample solution to inject.
        /// </summary>
        [DataMember]
        public override string SolutionName { get; set; }

        /// <summary>
        /// The length of time in seconds that the analyte will be injected over the surface.
        /// </summary>
        [DataMember]
        public override int ContactTime { get; set; }

        /// <summary>
        /// Is contact time variable
        /// </summary>
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// The flow rate to be used during sample injections.
        /// </summary>
        [DataMember]
        public override int FlowRate { get; set; }

        /// <summary>
        /// Is flow rate used as variable
        /// </summary>
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        /// <summary>
        /// The length of time in seconds that the initial dissociation phase will be monitored.
        /// </summary>
        [DataMember]
        public override int DissociationTime { get; set; }

        /// <summary>
        /// Is dissociation time variable
        /// </summary>
        [DataMember]
        public override bool IsDissociationTimeVariable { get; set; }
    }
}
