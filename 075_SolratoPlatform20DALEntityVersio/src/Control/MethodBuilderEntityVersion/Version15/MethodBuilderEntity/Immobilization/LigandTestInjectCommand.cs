/*
 * An immobilization test-inject command that adds serialized overrides for IsMix,
 * IsSolutionVariable and IsMolecularWeightVariable.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public class LigandTestInjectCommand : BaseImmobilizationCommand
    {
        [DataMember]
        public override bool IsMix
        {
            get; set;
        }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

		[DataMember]
		public override bool IsMolecularWeightVariable { get; set; }
    }
}
