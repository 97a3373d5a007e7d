using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands
{
    /// <summary>
    /// A command with a sample solution and a flanking solution, each with its own variable flag.
    /// Two members are stored under older element names, "PositioningGroup" and
    /// "PreAnalyteContactTime". The C# properties can be renamed freely, but changing those Name
    /// strings stops legacy files from filling the values.
    /// </summary>
    [DataContract]
    public sealed class AbaCommand : BaseCommand
    {
        /// <summary>
        /// Is this a variable
        /// </summary>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Solution name
        /// </summary>
        [DataMember]
        public override string SolutionName { get; set; }

        /// <summary>
        /// Is this a variable
        /// </summary>
        [DataMember]
        public override bool IsSolutionFlankingVariable { get; set; }

        /// <summary>
        /// Solution name
        /// </summary>
        [DataMember]
        public override string SolutionNameFlanking { get; set; }

        /// <summary>
        /// Group of flanking solutions
        /// </summary>
        [DataMember(Name = "PositioningGroup")]
        public PositioningGroup FlankingSolutionGroup { get; set; }

        /// <summary>
        /// Sample flow rate
        /// </summary>
        [DataMember]
        public override int FlowRate { get; set; }

        /// <summary>
        /// Is flow rate used as variable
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
        /// Time of sample contact
        /// </summary>
        [DataMember]
        public override int ContactTime { get; set; }

        /// <summary>
        /// Is contact time variable
        /// </summary>
        [DataMember]
        public override bool IsFlankingContactTimeVariable { get; set; }

        /// <summary>
        ///  Time of flanking contact
        /// </summary>
        [DataMember(Name = "PreAnalyteContactTime")]
        public override int FlankingContactTime { get; set; }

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
