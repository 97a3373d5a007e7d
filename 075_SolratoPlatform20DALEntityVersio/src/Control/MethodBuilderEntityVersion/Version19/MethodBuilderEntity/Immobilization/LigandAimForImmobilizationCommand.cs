/*
 * Stores an immobilization command aimed at a target level on one flow cell and channel. The mix
 * flag and the variable flags are re-declared so that they are part of this type's stored data.
 * Unlike the inject and wash commands, the class is not sealed.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization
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
