/*
 * Sealed immobilization wash command whose only member is a nullable solution name override.
 */
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public sealed class WashImmobilizationCommand : BaseImmobilizationCommand
    {
        [DataMember]
        [CanBeNull]
        public override string SolutionName { get; set; }
    }
}
