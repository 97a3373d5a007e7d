/*
 * Declares the serializable wash command, which overrides just the solution name and its variable
 * flag as stored data members.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class WashCommand : BaseCommand
    {
        [DataMember]
        public override bool IsSolutionVariable
        {
            get;
            set;
        }


        [DataMember]
        public override string SolutionName
        {
            get;
            set;
        }
    }
}
