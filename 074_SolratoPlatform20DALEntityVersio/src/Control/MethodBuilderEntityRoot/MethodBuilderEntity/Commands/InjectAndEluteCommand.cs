/*
 * Serialized settings of a command that names deposition, elution and wash solutions, each paired
 * with a flag marking it variable. It also holds repetitions, incubation time and deposition
 * volume, each with its own variable flag. Six members override BaseCommand properties and are
 * marked as data members here; the rest are new. Four PositioningGroup members hold placement
 * groups for the three solutions and for a return position.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands
{
    using System.Runtime.Serialization;
    using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity;

    [DataContract]
    public class InjectAndEluteCommand : BaseCommand
    {
        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public string ElutionSolution { get; set; }

        [DataMember]
        public bool IsElutionSolutionVariable { get; set; }

        [DataMember]
        public string DepositionSolution { get; set; }

        [DataMember]
        public bool IsDepositionSolutionVariable { get; set; }

        [DataMember]
        public string WashSolutionIae { get; set; }

        [DataMember]
        public bool IsWashSolutionIaeVariable { get; set; }

        /// <summary>
        /// Its IsRepetitionsVariable flag is declared further down; declaration order does not
        /// matter to DataContractSerializer, which orders members without an Order value
        /// alphabetically.
        /// </summary>
        [DataMember]
        public int Repetitions { get; set; }

        [DataMember]
        public bool IsIncubationTimeVariable { get; set; }

        [DataMember]
        public int IncubationTime { get; set; }

        [DataMember]
        public bool IsDepositionVolumeVariable { get; set; }

        /// <summary>
        /// Non-nullable, so an unset volume is written as 0 rather than left out.
        /// </summary>
        [DataMember]
        public double DepositionVolume { get; set; }

        [DataMember]
        public bool IsRepetitionsVariable { get; set; }

        [DataMember]
        public PositioningGroup DepositionSolutionGroup { get; set; }

        [DataMember]
        public PositioningGroup ElutionSolutionGroup { get; set; }

        [DataMember]
        public PositioningGroup WashSolutionGroup { get; set; }

        [DataMember]
        public PositioningGroup ReturnPositionGroup { get; set; }
    }
}
