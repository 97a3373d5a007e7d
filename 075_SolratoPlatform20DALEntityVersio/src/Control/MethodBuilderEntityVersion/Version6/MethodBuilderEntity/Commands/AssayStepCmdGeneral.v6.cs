using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Class that represents a General command in the method builder interface.
    /// </summary>
    [DataContract]
    public sealed class GeneralCommand : AnalyteCommand
    {
    }
}
