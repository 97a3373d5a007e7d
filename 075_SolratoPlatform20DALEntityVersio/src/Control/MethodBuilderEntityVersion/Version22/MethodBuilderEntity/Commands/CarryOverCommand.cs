using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Carry over command.
    /// </summary>
    [DataContract]
    public sealed class CarryOverCommand : BaseCommand
    {
    }
}
