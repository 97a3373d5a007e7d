/*
 * Sealed contract named GeneralCommand that takes all of AnalyteCommand's members unchanged,
 * serializing the analyte fields under its own contract name.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract(Name = @"GeneralCommand")]
    public sealed class GeneralCommand : AnalyteCommand
    {
    }
}
