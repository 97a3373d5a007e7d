using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Executes a nested steps sequence of rather unknown execution.
    /// </summary>
    [DataContract]
    [Obsolete("Does not seem to be used")]
    public class ExecuteMethodCommand : BaseCommand
    { }
}
