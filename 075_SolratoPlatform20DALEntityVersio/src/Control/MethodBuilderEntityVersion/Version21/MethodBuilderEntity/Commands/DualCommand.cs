/*
 * Declares a sealed command type that adds nothing to the base command.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class DualCommand : BaseCommand
    {
    }
}
