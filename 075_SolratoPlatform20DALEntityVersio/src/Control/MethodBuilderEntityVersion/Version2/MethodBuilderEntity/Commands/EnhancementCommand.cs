/*
 * Sealed data contract for an enhancement step in a version 2 cycle. It overrides the BaseCommand
 * members for solution, dilution, flow rate, contact time, concentration and molecular weight
 * flags and predip use, each stored as a data member under its own property name. Its member set
 * matches AbaCommand's minus the flanking members.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class EnhancementCommand : BaseCommand 
    {
        #region Properties

        [DataMember]
        public override bool IsSolutionVariable {get; set;}

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsDilutionVariable { get; set; }

        [DataMember]
        public override double Dilution { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        [DataMember]
        public override int ContactTime { get; set;}

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override bool UsePredipPosition { get; set; }

        #endregion
    }
}
