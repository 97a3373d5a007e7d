using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Classic solvent correction command. It stores a count of solutions per cycle plus flow rate
    /// and contact time.
    /// </summary>
    [DataContract]
    public sealed class SolventCorrectionClassicCommand : BaseCommand
    {
        /// <summary>
        /// No range is enforced here. Zero loads as written.
        /// </summary>
        [DataMember]
        public int NumberOfSolutionsPerCycle { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// This property must return always true to support pooling improvement at cycle level.
        /// This command is the only one which requires this property to be always true.
        /// </summary>
        [DataMember]
        public override bool IsConcentrationVariable { get { return true; } set { } }
    }
}
