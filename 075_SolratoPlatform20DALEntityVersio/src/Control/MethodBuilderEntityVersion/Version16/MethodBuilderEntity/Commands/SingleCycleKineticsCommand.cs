/*
 * Stores the settings of a single-cycle-kinetics command: how many concentrations run in one
 * cycle, solution, molecular weight, contact, flow and dissociation times with their is-variable
 * flags. Inherited members are overridden by auto-properties marked DataMember, and
 * ConcentrationsPerCycle and MolecularWeight are new here.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class SingleCycleKineticsCommand : BaseCommand
    {
        /// <summary>
        /// A plain int with no bounds check here; any value, zero or negative included, is stored
        /// as given.
        /// </summary>
        [DataMember]
        public int ConcentrationsPerCycle { get; set; }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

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
