/*
 * Serialized immobilization command that targets one flow cell and channel with an integer
 * TargetLevel. It overrides three BaseImmobilizationCommand flags, so each is a data member of
 * this contract.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization
{
    using System.Runtime.Serialization;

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
