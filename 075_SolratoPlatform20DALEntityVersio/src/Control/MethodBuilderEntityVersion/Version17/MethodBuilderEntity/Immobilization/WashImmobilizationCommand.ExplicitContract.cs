/*
 * Sealed immobilization command whose only override is the serialized solution name; all other
 * contract members come from BaseImmobilizationCommand and BaseCommand.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Immobilization
{
    [DataContract(Name = @"WashImmobilizationCommand")]
    public sealed class WashImmobilizationCommand : BaseImmobilizationCommand
    {
        #region Properties

        [DataMember]
        public override string SolutionName { get; set; }
        #endregion Properties
    }
}
