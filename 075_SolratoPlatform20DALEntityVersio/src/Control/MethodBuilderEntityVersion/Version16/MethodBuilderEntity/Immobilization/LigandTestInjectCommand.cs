/*
 * An immobilization test inject that overrides only the mix and is-variable flags, so those are
 * what it stores beyond its inherited members.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public class LigandTestInjectCommand : BaseImmobilizationCommand
    {
        [DataMember]
        public override bool IsMix { get; set; }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }
    }
}
