/*
 * An immobilization wash whose only own serialized member is the solution name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public sealed class WashImmobilizationCommand : BaseImmobilizationCommand
    {
        [DataMember]
        public override string SolutionName { get; set; }
    }
}
