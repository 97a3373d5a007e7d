/*
 * A second wrapper around a channel entry. Instead of a solution suffix, it holds an optional
 * concentration of its own next to the used flag, command and solution position.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandChannelCycleDataMappedSingleCycleKinetics : ICommandChannelCycleData
    {
        /// <summary>
        /// Held by interface, so any of the three listed entry types, including another wrapper,
        /// can sit inside. A concrete type not in the KnownType list cannot be written here.
        /// </summary>
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        #region ICommandChannelCycleData Members

        [DataMember]
        public bool IsChannelUsed { get; set; }

        [DataMember]
        public BaseCommand Command { get; set; }

        [DataMember]
        public InjectPosition SolutionPosition { get; set; }

        /// <summary>
        /// Virtual, so a subclass may change how the concentration is read or stored. Null means no
        /// concentration was set.
        /// </summary>
        [DataMember]
        public virtual double? Concentration { get; set; }

        #endregion
    }
}
