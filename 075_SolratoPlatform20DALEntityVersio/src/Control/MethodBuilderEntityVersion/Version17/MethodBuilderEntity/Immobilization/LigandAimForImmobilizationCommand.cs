/*
 * Immobilization command that records a flow cell, a channel and an integer target level. It also
 * overrides the mix, solution-variable and molecular-weight-variable flags. It is not sealed, so
 * subclasses can override those flags again.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public class LigandAimForImmobilizationCommand : BaseImmobilizationCommand
    {
        [DataMember]
        public int FlowCell { get; set; }

        [DataMember]
        public int Channel { get; set; }

        [DataMember]
        public int TargetLevel { get; set; }

        [DataMember]
        public override bool IsMix { get; set; }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }
    }
}
