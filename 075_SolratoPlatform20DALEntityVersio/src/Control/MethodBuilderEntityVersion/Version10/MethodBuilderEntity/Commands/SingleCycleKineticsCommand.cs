/*
 * Holds the serialized settings of a single-cycle kinetics command: concentrations per cycle,
 * solution, molecular weight, contact time, flow rate and dissociation time with variable flags.
 * The KnownType attributes let the serializer read and write the three listed types where the
 * object graph declares a base type or object.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands
{
    [DataContract]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleData))]
    public sealed class SingleCycleKineticsCommand : BaseCommand
    {
        /// <summary>
        /// Plain int, 0 when not stored.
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
