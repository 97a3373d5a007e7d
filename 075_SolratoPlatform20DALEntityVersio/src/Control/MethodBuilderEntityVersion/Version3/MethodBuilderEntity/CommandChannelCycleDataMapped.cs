/*
 * Wraps another ICommandChannelCycleData and adds its own command, inject position, channel flag
 * and solution suffix. The KnownType list names the concrete channel data classes and command
 * classes that the interface and BaseCommand members may hold.
 */
using System.Runtime.Serialization;

using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(GeneralCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(WashCommand))]
    public class CommandChannelCycleDataMapped : ICommandChannelCycleData
    {
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        [DataMember]
        public string SolutionPostSuffix { get; set; }

        [DataMember]
        public bool IsChannelUsed { get; set; }

        [DataMember]
        public BaseCommand Command
        {
            get;
            set;
        }

        [DataMember]
        public InjectPosition SolutionPosition { get; set; }
    }
}
