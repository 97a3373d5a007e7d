using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands
{
    /// <summary>
    /// A dual command that is used to instruct the platform how to execute a dual command.
    /// </summary>
    [DataContract]
    public sealed class DualPartACommand : BaseCommand
    {

        /// <summary>
        /// Is flow rate used as variable
        /// </summary>
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        /// <summary>
        /// The flow rate to be used during sample injections.
        /// </summary>
        [DataMember]
        public override int FlowRate { get; set; }

        /// <summary>
        /// Is this a variable
        /// </summary>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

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
        /// MolecularWeight
        /// </summary>
        [DataMember]
        public double? MolecularWeight { get; set; }

        /// <summary>
        /// Is molecular weight variable
        /// </summary>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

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
        /// Is this using predip position
        /// </summary>
        [DataMember]
        public override bool UsePredipPosition { get; set; }
    }
}
