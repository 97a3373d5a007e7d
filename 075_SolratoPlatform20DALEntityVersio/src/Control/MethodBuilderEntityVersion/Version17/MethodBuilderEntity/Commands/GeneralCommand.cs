/*
 * Sealed AnalyteCommand that inherits its whole contract and adds no members.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class GeneralCommand : AnalyteCommand
    {
    }
}
