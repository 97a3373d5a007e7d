/*
 * Multi-part command holding only the number of injection parts; it is not sealed, so other
 * commands may derive from it.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands
{
    /// <summary>
    /// This class defines a multi part command.
    /// </summary>
    [DataContract]
    public class PolyCommand : BaseCommand
    {
        [DataMember]
        public int NumberOfInjectionParts { get; set; }
    }
}
