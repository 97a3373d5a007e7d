/*
 * Declares no members of its own, so any serialized state comes from BaseCommand.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands
{
    using System.Runtime.Serialization;

    [DataContract]
    public class EjectTrayCommand : BaseCommand
    {
    }
}
