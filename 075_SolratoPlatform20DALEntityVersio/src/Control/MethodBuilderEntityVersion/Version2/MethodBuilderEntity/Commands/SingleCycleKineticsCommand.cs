/*
 * Sealed data contract for a single cycle kinetics step: the number of concentrations per cycle
 * plus solution, molecular weight, contact, flow and dissociation settings from BaseCommand. It
 * stores MolecularWeight itself, not just its variable flag.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands
{
    /// <summary>
    /// These KnownType entries let the serializer read and write the three channel cycle data types
    /// wherever a member's declared type is a base of them.
    /// </summary>
    [KnownType(typeof (CommandChannelCycleDataMappedSingleCycleKinetics))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleData))]
    [DataContract]
    public sealed class SingleCycleKineticsCommand : BaseCommand 
    {
        #region Properties

        [DataMember]
        public int ConcentrationsPerCycle { get; set; }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override int MolecularWeight { get; set; }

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

        #endregion
    }
}
