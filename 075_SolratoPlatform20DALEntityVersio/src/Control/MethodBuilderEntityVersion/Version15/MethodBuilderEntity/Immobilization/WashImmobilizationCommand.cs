/*
 * A sealed immobilization wash command that overrides only SolutionName.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public sealed class WashImmobilizationCommand : BaseImmobilizationCommand
    {
        [DataMember]
        public override string SolutionName { get; set; }
    }
}
