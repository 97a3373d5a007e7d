/*
 * Command contract whose only added member is an integer count of injection parts.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract]
    public class PolyCommand : BaseCommand
    {
        [DataMember]
        public int NumberOfInjectionParts { get; set; }
    }
}
