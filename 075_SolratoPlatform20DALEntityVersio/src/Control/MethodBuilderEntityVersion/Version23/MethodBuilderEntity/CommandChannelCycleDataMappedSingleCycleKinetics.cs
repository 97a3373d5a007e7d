/*
 * Wraps another ICommandChannelCycleData for single cycle kinetics, keeping its own command,
 * inject position and optional concentration next to the backing object. These are independent
 * auto-properties, so setting one does not change the backing object. The known types name the
 * three classes the backing reference may hold.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandChannelCycleData))]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandChannelCycleDataMapped))]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandChannelCycleDataMappedSingleCycleKinetics : ICommandChannelCycleData
    {
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }
        [DataMember]
        public BaseCommand Command { get; set; }
        [DataMember]
        public InjectPosition SolutionPosition { get; set; }
        [DataMember]
        public virtual Nullable<Double> Concentration { get; set; }
    }
}
