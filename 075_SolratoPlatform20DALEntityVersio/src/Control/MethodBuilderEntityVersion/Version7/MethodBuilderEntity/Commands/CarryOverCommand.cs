/*
 * Sealed command with no members of its own; all serialized data comes from BaseCommand.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class CarryOverCommand : BaseCommand
    {
    }
}
