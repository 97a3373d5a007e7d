/*
 * A data-contract command type that adds no members to BaseCommand.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands
{
    [DataContract]
    public class EjectTrayCommand : BaseCommand
    {
    }
}
