/*
 * Replaces the base command members for solution name, contact time, flow rate and dissociation
 * time, along with their variable flags, with stored auto-properties. It also adds concentrations
 * per cycle and an optional molecular weight.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Common;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class SingleCycleKineticsCommand : BaseCommand
    {
        [DataMember]
        public int ConcentrationsPerCycle { get; set; }

        /// <summary>
        /// Each override here is an auto-property, so whatever value is set is kept and round-trips
        /// through serialization with the command.
        /// </summary>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// This is a new member, not an override. It is nullable, so the molecular weight can stay
        /// unset.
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
