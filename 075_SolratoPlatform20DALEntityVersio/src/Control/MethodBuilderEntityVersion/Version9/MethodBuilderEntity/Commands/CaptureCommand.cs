using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands
{
    /// <summary>
    /// A command that is used to instruct the platform to capture a ligand over a surface.
    /// </summary>
    [DataContract]
    public sealed class CaptureCommand : BaseCommand
    {
        /// <summary>
        /// Is this a variable
        /// </summary>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// The solution to inject. This is used to capture the corresponding ligand to the surface.
        /// </summary>
        [DataMember]
        public override string SolutionName { get; set; }

        /// <summary>
        /// How long will the solutions be injected over the surface. This will cause a response unit change on the sensogram.
        /// </summary>
        [DataMember]
        public override int ContactTime { get; set; }

        /// <summary>
        /// Is contact time variable
        /// </summary>
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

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
        /// Sample concentration
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        /// <summary>
        /// MolecularWeight
        /// </summary>
        [DataMember]
        public double? MolecularWeight { get; set; }

        /// <summary>
        /// Is this using predip position
        /// </summary>
        [DataMember]
        public override bool UsePredipPosition { get; set; }

        /// <summary>
        /// Flow rate
        /// </summary>
        [DataMember]
        public override int FlowRate { get; set; }

        /// <summary>
        /// Is flow rate used as variable
        /// </summary>
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }
    }
}
