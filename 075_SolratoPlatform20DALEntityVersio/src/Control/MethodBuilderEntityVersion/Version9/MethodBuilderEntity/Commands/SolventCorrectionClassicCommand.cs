using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands
{
    /// <summary>
    /// A command that is used to instruct the platform how to calibrate for solvent correction.
    /// </summary>
    [DataContract]
    public sealed class SolventCorrectionClassicCommand : BaseCommand
    {
        /// <summary>
        /// Number of solutions per cycle
        /// </summary>
        [DataMember]
        public int NumberOfSolutionsPerCycle { get; set; }

        /// <summary>
        ///Flow Rate
        /// </summary>
        [DataMember]
        public override int FlowRate { get; set; }

        /// <summary>
        /// Is flow rate used as variable
        /// </summary>
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        /// <summary>
        /// Time of sample contact
        /// </summary>
        [DataMember]
        public override int ContactTime { get; set; }

        /// <summary>
        /// Is contact time variable
        /// </summary>
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// Concentration is true by definition
        /// </summary>
        [DataMember]
        public override bool IsConcentrationVariable { get { return true; } set { } }
    }
}
