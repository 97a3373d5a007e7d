/*
 * An immobilization wash command; its solution name is the one member it overrides and stores.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public sealed class WashImmobilizationCommand : BaseImmobilizationCommand
    {
        [DataMember]
        public override string SolutionName { get; set; }
    }
}
