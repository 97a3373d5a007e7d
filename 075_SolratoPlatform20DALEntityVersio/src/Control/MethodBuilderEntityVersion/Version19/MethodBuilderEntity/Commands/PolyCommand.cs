/*
 * Adds one saved count of injection parts to BaseCommand's contract; an absent element reads back
 * as 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    using System.Runtime.Serialization;

    [DataContract]
    public class PolyCommand : BaseCommand
    {
        [DataMember]
        public int NumberOfInjectionParts { get; set; }
    }
}
