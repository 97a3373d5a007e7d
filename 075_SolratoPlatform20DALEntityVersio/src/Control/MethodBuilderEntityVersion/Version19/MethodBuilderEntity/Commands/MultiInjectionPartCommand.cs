using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Command used in MultiInject to execute the injection.
    /// </summary>
    [DataContract]
    public class MultiInjectionPartCommand : BaseCommand
    {
    }
}
