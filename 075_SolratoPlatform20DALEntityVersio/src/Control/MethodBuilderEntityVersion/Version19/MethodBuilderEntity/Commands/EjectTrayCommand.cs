/*
 * Stores an eject tray command; no members beyond BaseCommand's contract are saved.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    using System.Runtime.Serialization;

    [DataContract]
    public class EjectTrayCommand : BaseCommand
    {
    }
}
