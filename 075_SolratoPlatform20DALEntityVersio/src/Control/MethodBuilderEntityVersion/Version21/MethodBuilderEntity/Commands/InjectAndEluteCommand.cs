/*
 * Defines the data contract for a command that handles three further solutions besides the main
 * one: elution, deposition and wash. Each has a name, a variable flag and a positioning group, and
 * a separate positioning group holds the return position. Repetitions, incubation time and
 * deposition volume also carry variable flags, and the class is not sealed, so subclasses can
 * extend this contract.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands
{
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
        /// Like incubation time and deposition volume, this is left at zero when the stored data
        /// omits it, since the serializer runs no constructor.
        /// </summary>
        [DataMember]
        public int Repetitions { get; set; }

        [DataMember]
        public bool IsIncubationTimeVariable { get; set; }

        [DataMember]
        public int IncubationTime { get; set; }

        [DataMember]
        public bool IsDepositionVolumeVariable { get; set; }

        [DataMember]
        public double DepositionVolume { get; set; }

        [DataMember]
        public bool IsRepetitionsVariable { get; set; }

        /// <summary>
        /// Each positioning group is a reference and stays null when its element is absent from the
        /// stored data.
        /// </summary>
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
