/*
 * Immobilization command aiming a ligand at a target level on one flow cell and channel, saving
 * the mix and two variability flags from BaseCommand; it is not sealed.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization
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
