/*
 * Sealed immobilization command that serializes only the solution name beyond the base
 * immobilization members.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public sealed class WashImmobilizationCommand : BaseImmobilizationCommand
    {
        [DataMember]
        public override string SolutionName { get; set; }
    }
}
