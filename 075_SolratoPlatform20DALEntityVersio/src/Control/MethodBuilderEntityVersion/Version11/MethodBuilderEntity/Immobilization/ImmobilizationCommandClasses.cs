/*
 * Defines two concrete immobilization commands. The inject command stores flow rate, contact time,
 * solution, mix, variable flags and a baseline report point flag. The wash command stores only its
 * solution name beyond the base members.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public sealed class InjectImmobilizationCommand : BaseImmobilizationCommand
    {
        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsMix { get; set; }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }
            
        [DataMember]
        public bool BaselineReportPoint { get; set; }

    }

    [DataContract]
    public sealed class WashImmobilizationCommand : BaseImmobilizationCommand
    {
        [DataMember]
        public override string SolutionName { get; set; }
    }
}
