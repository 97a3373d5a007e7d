using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands
{
    /// <summary>
    /// A general command that can be used for a variety of purposes.
    /// Checking samples, washing tip, carry over checking, neutralization, pH checking, etc.
    /// </summary>
    [DataContract]
    public sealed class GeneralCommand : AnalyteCommand
    {
    }
}
