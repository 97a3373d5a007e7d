using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Class that represents a carryover command in the method builder interface.
    /// </summary>
    [DataContract]
    public sealed class CarryOverCommand : BaseCommand
    {
    }
}
