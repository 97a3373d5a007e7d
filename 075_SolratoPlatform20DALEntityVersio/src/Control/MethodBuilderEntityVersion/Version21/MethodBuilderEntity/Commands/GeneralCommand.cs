/*
 * Reuses every analyte command member unchanged under its own sealed type name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class GeneralCommand : AnalyteCommand
    {
    }
}
