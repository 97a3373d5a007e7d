/*
 * A sealed data-contract command that takes every member from AnalyteCommand and adds none of its
 * own.
 */
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class GeneralCommand : AnalyteCommand
    {
    }
}
