/*
 * A sealed subclass of AnalyteCommand that adds no members and inherits the analyte data contract
 * unchanged.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class GeneralCommand : AnalyteCommand
    {
    }
}
