/*
 * Data contract for the version 17 single cycle kinetics command, sealed and derived from
 * BaseCommand. It adds a per-cycle concentration count and a nullable molecular weight, and its
 * overrides serialize the solution name, contact time, flow rate and dissociation time with their
 * variable flags, plus the molecular-weight flag.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract(Name = @"SingleCycleKineticsCommand")]
    public sealed class SingleCycleKineticsCommand : BaseCommand
    {
        /// <summary>
        /// Optional int, so data without it leaves 0.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int ConcentrationsPerCycle { get; set; }

        #region Overrides

        [DataMember(IsRequired = false)]
        public override bool IsSolutionVariable { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsMolecularWeightVariable { get; set; }
        /// <summary>
        /// Molecular weight is the only nullable value here; this command has no concentration
        /// value or concentration flag.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double? MolecularWeight { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override int DissociationTime { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsDissociationTimeVariable { get; set; }
        #endregion Overrides

    }
}
