/*
 * Immobilization command, left unsealed, whose only additions are serialized overrides of the mix,
 * solution-variable and molecular-weight flags; all other members come from its base classes.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Immobilization
{
    [DataContract(Name = @"LigandTestInjectCommand")]
    public class LigandTestInjectCommand : BaseImmobilizationCommand
    {
        #region Overrides

        [DataMember(IsRequired = false)]
        public override bool IsMix { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsSolutionVariable { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsMolecularWeightVariable { get; set; }

        #endregion Overrides

    }
}
