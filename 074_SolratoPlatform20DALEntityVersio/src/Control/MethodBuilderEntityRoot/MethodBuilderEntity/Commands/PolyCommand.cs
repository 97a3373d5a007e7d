/*
 * Serialized command that adds only a count of injection parts to what BaseCommand declares.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands
{
    using System.Runtime.Serialization;

    [DataContract]
    public class PolyCommand : BaseCommand
    {
        [DataMember]
        public int NumberOfInjectionParts { get; set; }
    }
}
