/*
 * Wraps another ICommandChannelCycleData object and adds its own command, solution position,
 * channel-used flag and a solution suffix string. Because the backing object is declared by the
 * interface, the KnownType list names the concrete data classes as well as the commands, so a
 * wrapped CommandChannelCycleData or single-cycle-kinetics object can be read back.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity
{
    [DataContract(Name = "CommandChannelCycleDataMapped")]
    [KnownType(typeof(DualCommand))]
    [KnownType(typeof(DualPartACommand))]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(GeneralCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(WashCommand))]
    public class CommandChannelCycleDataMapped : ICommandChannelCycleData
    {
        /// <summary>
        /// May hold another mapped object, so wrappers can nest; the serializer records the runtime
        /// type of whatever is stored here.
        /// </summary>
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        [DataMember]
        public string SolutionPostSuffix { get; set; }

        [DataMember]
        public bool IsChannelUsed { get; set; }

        [DataMember]
        public BaseCommand Command { get; set; }

        [DataMember]
        public InjectPosition SolutionPosition { get; set; }
    }
}
