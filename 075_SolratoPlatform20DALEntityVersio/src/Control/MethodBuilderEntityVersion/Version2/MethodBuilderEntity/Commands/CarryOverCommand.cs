/*
 * Sealed command that adds nothing to BaseCommand; only its type distinguishes it in a command
 * list.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class CarryOverCommand : BaseCommand
    {
    }
}
