/*
 * Declares a command type that adds no stored members to those of BaseCommand.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class CarryOverCommand : BaseCommand
    {
    }
}
