/*
 * Defines a serializable wash command that exposes the base solution name and its variability flag
 * as data members.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands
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
