using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands
{
    /// <summary>
    /// General command
    /// </summary>
    /// <remarks>
    /// This class is currently equivalent to an analyte command.
    /// </remarks>
    [DataContract]
    public sealed class GeneralCommand : AnalyteCommand
    {
    }
}
