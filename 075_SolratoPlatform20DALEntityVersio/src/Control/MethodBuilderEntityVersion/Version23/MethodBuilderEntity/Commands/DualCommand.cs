using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Class for an Dual Command
    /// </summary>
    [DataContract]
    public sealed class DualCommand : BaseCommand
    {
    }
}
