/*
 * Stores a dual command, adding nothing to what BaseCommand's contract saves.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    using System.Runtime.Serialization;

    [DataContract]
    public sealed class DualCommand : BaseCommand
    {
    }
}
