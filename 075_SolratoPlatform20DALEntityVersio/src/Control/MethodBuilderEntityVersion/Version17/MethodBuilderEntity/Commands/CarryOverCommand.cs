/*
 * Sealed command whose contract adds no members beyond what BaseCommand serializes.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class CarryOverCommand : BaseCommand
    {
    }
}
