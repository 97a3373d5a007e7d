/*
 * A wash command that adds only its solution name and whether that solution is variable to what
 * BaseCommand contributes.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class WashCommand : BaseCommand
    {
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }
    }
}
