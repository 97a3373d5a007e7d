using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Class for a CarryOver Command
    /// </summary>
    [DataContract]
    public sealed class CarryOverCommand : BaseCommand
    {
    }
}
