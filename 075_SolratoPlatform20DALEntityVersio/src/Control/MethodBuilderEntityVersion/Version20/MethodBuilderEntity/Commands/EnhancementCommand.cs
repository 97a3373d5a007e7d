/*
 * Enhancement command, sealed and stored by data contract, with its own solution, flow rate,
 * contact time, concentration, molecular weight and predip use, plus variability flags for each.
 * It has the same settings as CaptureCommand, as a separate type so stored commands keep their
 * kind.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands
{
    /// <summary>
    /// This class defines an enhancement command.
    /// </summary>
    [DataContract]
    public sealed class EnhancementCommand : BaseCommand
    {
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }        

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }        

        /// <summary>
        /// Nullable, so a missing concentration or molecular weight is kept apart from zero.
        /// </summary>
        [DataMember]
        public System.Nullable<double> Concentration { get; set; }

        [DataMember]
        public System.Nullable<double> MolecularWeight { get; set; }
        
        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override bool UsePredipPosition { get; set; }

    }
}
