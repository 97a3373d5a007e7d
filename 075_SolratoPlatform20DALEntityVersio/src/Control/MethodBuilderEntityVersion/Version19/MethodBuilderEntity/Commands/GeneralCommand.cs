/*
 * A general command carries exactly the analyte command's data members and adds none.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    using System.Runtime.Serialization;

    [DataContract]
    public sealed class GeneralCommand : AnalyteCommand
    {
    }
}
