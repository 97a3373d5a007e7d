/*
 * Sealed AnalyteCommand subclass adding no members; only its type distinguishes it.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class GeneralCommand: AnalyteCommand
    {
    }
}
