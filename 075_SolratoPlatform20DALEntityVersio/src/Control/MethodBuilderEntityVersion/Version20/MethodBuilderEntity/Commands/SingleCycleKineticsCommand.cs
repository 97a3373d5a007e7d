/*
 * Single cycle kinetics command that stores how many concentrations run per cycle, a nullable
 * molecular weight, and overridden solution, contact, flow rate and dissociation members.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class SingleCycleKineticsCommand : BaseCommand
    {
        /// <summary>
        /// Plain int with no range check here; zero or negative values are kept as given.
        /// </summary>
        [DataMember]
        public int ConcentrationsPerCycle { get; set; }
        
        [DataMember]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }
        
        /// <summary>
        /// Null when no molecular weight is set; unlike the flag, nothing in the base declares it.
        /// </summary>
        [DataMember]
        public double? MolecularWeight { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }
        [DataMember]
        public override int ContactTime { get; set; }
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }
        [DataMember]
        public override int FlowRate { get; set; }
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override int DissociationTime { get; set; }

        [DataMember]
        public override bool IsDissociationTimeVariable { get; set; }
    }
}
