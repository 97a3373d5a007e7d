/*
 * Implements the channel entry interface by wrapping another entry and adding a solution suffix.
 * Only the used flag, the command and the solution position are held directly on the wrapper.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity
{
    /// <summary>
    /// The wrapped entry is typed by interface, so each concrete entry type it may hold must be
    /// listed here to be read back. This type lists itself, so wrappers can nest.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandChannelCycleDataMapped : ICommandChannelCycleData
    {
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        /// <summary>
        /// A string kept alongside the wrapped entry. Nothing here combines it with a solution
        /// name.
        /// </summary>
        [DataMember]
        public string SolutionPostSuffix { get; set; }

        #region ICommandChannelCycleData Members

        [DataMember]
        public bool IsChannelUsed { get; set; }

        [DataMember]
        public BaseCommand Command { get; set; }

        [DataMember]
        public InjectPosition SolutionPosition { get; set; }

        #endregion
    }
}
