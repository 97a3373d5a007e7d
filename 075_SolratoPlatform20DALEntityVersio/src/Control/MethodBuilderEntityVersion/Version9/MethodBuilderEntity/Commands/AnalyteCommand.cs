using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands
{
    /// <summary>
    /// An analyte command that is used to instruct the platform how to execute an analyte command in a cycle.
    /// </summary>
    [DataContract]
    public class AnalyteCommand : BaseCommand
    {
        /// <summary>
        /// The type of injection the command should perform.
        /// </summary>
        [DataMember]
        public InjectionType InjectionType { get; set; }

        /// <summary>
        /// Is this a variable
        /// </summary>
        [DataMember]
        public sealed override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// The sample solution that will be injected to the surface contained within the instrument.
        /// </summary>
        [DataMember]
        public override string SolutionName { get; set; }


        /// <summary>
        /// Is concentration used as variable
        /// </summary>
        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        /// <summary>
        /// The concentration of the sample.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        /// <summary>
        /// Is dilution variable
        /// </summary>
        [DataMember]
        public override bool IsDilutionVariable { get; set; }

        /// <summary>
        /// Dilution of solution
        /// </summary>
        [DataMember]
        public override double? Dilution { get; set; }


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
        /// Is this command a mixing command
        /// </summary>
        [DataMember]
        public sealed override bool IsMix { get; set; }

        /// <summary>
        /// Volume of vials well
        /// </summary>
        [DataMember]
        public override int MixWellVolume { get; set; }

        /// <summary>
        /// The desired fraction of solutions that are planned to be mixed.
        /// </summary>
        [DataMember(Name = "Fraction")]
        public sealed override int MixFraction { get; set; }

        /// <summary>
        /// Stablization Period 
        /// </summary>
        [DataMember]
        public override int StabilizationPeriod { get; set; }

        /// <summary>
        /// Is Stabilization Period used as variable
        /// </summary>
        [DataMember]
        public override bool IsStabilizationPeriod { get; set; }

        /// <summary>
        /// The flow rate to be used during sample injections.
        /// </summary>
        [DataMember]
        public sealed override int FlowRate { get; set; }

        /// <summary>
        /// Is flow rate used as variable
        /// </summary>
        [DataMember]
        public sealed override bool IsFlowRateVariable { get; set; }

        /// <summary>
        /// The length of time in seconds that the initial dissociation phase will be monitored.
        /// </summary>
        [DataMember]
        public sealed override int DissociationTime { get; set; }

        /// <summary>
        /// Is dissociation time variable
        /// </summary>
        [DataMember]
        public sealed override bool IsDissociationTimeVariable { get; set; }

        /// <summary>
        /// The length of time in seconds that the analyte will be injected over the surface.
        /// </summary>
        [DataMember]
        public sealed override int ContactTime { get; set; }

        /// <summary>
        /// Is contact time variable
        /// </summary>
        [DataMember]
        public sealed override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// Is this using predip position
        /// </summary>
        [DataMember]
        public override bool UsePredipPosition { get; set; }

        /// <summary>
        /// Is this a variable
        /// </summary>
        [DataMember]
        public override bool IsMixSolutionVariable { get; set; }


        /// <summary>
        /// Does command contains variable for mix therihold
        /// </summary>
        [DataMember]
        public override bool IsMixFractionVariable { get; set; }
    }
}
