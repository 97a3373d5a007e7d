/*
 * Serialized ligand test-injection command that overrides the mix, solution and molecular-weight
 * flags as data members and adds a UseSurfaceWash switch.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization
{
    using System.Runtime.Serialization;

    [DataContract]
    public class LigandTestInjectCommand : BaseImmobilizationCommand
    {
        [DataMember]
        public override bool IsMix { get; set; }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        [DataMember]
        public bool UseSurfaceWash { get; set; }
    }
}
