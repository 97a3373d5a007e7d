/*
 * Wraps another ICommandChannelCycleData as a backing object and adds a solution prefix and
 * suffix, plus its own command and inject position. The backing object is typed by the interface,
 * so the known types list the three channel data classes it may hold. Because this class is one of
 * them, mapped entries can wrap one another.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandChannelCycleData))]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandChannelCycleDataMapped))]
    [KnownType(typeof(Version23.MethodBuilderEntity.CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandChannelCycleDataMapped : ICommandChannelCycleData
    {
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }
        [DataMember]
        public string SolutionPostSuffix { get; set; }
        [DataMember]
        public string SolutionPrefix { get; set; }
        [DataMember]
        public BaseCommand Command { get; set; }
        [DataMember]
        public InjectPosition SolutionPosition { get; set; }

    }
}
