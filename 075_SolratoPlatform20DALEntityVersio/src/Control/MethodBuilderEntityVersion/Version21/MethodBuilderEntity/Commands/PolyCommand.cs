/*
 * Declares a command that records how many injection parts it is split into.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands
{
    [DataContract]
    public class PolyCommand : BaseCommand
    {
        [DataMember]
        public int NumberOfInjectionParts { get; set; }
    }
}
