/*
 * Declares an immobilization command that only adds mix, solution variable and molecular weight
 * variable flags to its base; it stays open for subclassing.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization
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
