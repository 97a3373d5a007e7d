using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands
{
    /// <summary>
    /// The enhancement command allows injection of a ligand after the capture command has
    /// assigned a protein to the surface. This process is referred to as enhancing the
    /// response and is typically done using the same ligand that was used for the
    /// capture step.
    /// </summary>
    [DataContract]
    public sealed class EnhancementCommand : BaseCommand
    {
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
        /// The flow rate to be used during sample injections.
        /// </summary>
        [DataMember]
        public override int FlowRate { get; set; }

        /// <summary>
        /// Is flow rate variable
        /// </summary>
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        /// <summary>
        /// Is concentration used as variable
        /// </summary>
        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        /// <summary>
        /// Is molecular weight variable
        /// </summary>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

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
        /// Contact time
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
