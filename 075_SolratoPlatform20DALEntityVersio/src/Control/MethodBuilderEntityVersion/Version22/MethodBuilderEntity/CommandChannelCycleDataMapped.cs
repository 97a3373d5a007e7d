/*
 * Holds two serialized wrappers around per-channel cycle data. Each implements
 * ICommandChannelCycleData and points to another implementation through
 * CommandChannelCycleDataBackingObject, so data can nest as a chain of wrappers over a
 * CommandChannelCycleData. One wrapper adds solution prefix and suffix strings, the other a
 * nullable concentration.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity
{
    /// <summary>
    /// Because the backing object is typed as the interface, the serializer can only resolve its
    /// runtime type from these KnownType entries; both classes list the same three types.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandChannelCycleDataMapped : ICommandChannelCycleData
    {
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        [DataMember]
        public string SolutionPostSuffix { get; set; }

        [DataMember]
        public string SolutionPrefix { get; set; }

        [DataMember]
        public bool IsChannelUsed { get; set; }

        [DataMember]
        public BaseCommand Command { get; set; }

        [DataMember]
        public InjectPosition SolutionPosition { get; set; }
    }

    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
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
        /// Virtual, so a subclass can override how the concentration is stored.
        /// </summary>
        [DataMember]
        public virtual double? Concentration { get; set; }
    }
}
