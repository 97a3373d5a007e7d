/*
 * A sealed AnalyteCommand with no members of its own; it inherits every analyte setting, and the
 * overrides AnalyteCommand sealed reach it unchanged.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class GeneralCommand : AnalyteCommand
    {
    }
}
