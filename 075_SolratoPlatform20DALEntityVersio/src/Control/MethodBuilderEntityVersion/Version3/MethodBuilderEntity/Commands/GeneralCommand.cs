using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Represents a general command that can have an injection type.
    /// </summary>
    [DataContract]
    public sealed class GeneralCommand : AnalyteCommand
    {
    }
}
