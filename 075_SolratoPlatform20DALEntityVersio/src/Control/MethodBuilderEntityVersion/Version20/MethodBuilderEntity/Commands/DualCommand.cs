using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Dual command
    /// </summary>
    /// <remarks>
    /// This class does currently not have any specific properties.
    /// </remarks>
    [DataContract]
    public sealed class DualCommand : BaseCommand
    {
    }
}
