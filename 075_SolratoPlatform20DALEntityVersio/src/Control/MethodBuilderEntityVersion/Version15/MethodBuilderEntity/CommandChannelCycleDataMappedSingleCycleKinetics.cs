/*
 * Wraps another channel-cycle data object like the mapped variant, but carries its own nullable
 * concentration instead of a suffix.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity
{
    /// <summary>
    /// All three implementations are listed so that the interface-typed backing object can be
    /// deserialized.
    /// </summary>
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    [DataContract]
    public class CommandChannelCycleDataMappedSingleCycleKinetics : ICommandChannelCycleData
    {
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        [DataMember]
        public bool IsChannelUsed { get; set; }

        [DataMember]
        public BaseCommand Command { get; set; }

        [DataMember]
        public InjectPosition SolutionPosition { get; set; }

        /// <summary>
        /// Virtual so a subclass can override it; null means no concentration is stored here.
        /// </summary>
        [DataMember]
        public virtual double? Concentration { get; set; }
    }
}
