/*
 * Sealed contract for the carry-over command with no members of its own beyond BaseCommand's.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract(Name = @"CarryOverCommand")]
    public sealed class CarryOverCommand : BaseCommand
    {
    }
}
