using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Represents a carry over command.
    /// </summary>
    [DataContract]
    public sealed class CarryOverCommand : BaseCommand
    {
    }
}
