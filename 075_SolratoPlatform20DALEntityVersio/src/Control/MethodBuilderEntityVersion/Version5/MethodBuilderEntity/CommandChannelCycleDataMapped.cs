/*
 * Wraps another ICommandChannelCycleData as a backing object and carries its own used flag,
 * command, solution position and a solution suffix string. Because the backing object is declared
 * by interface, its concrete type is written with the data and must be one of the known types to
 * be read back.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(DualCommand))]
    [KnownType(typeof(DualPartACommand))]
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
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandChannelCycleDataMapped : ICommandChannelCycleData
    {
        /// <summary>
        /// Both channel types registered above, CommandChannelCycleData and the single cycle
        /// kinetics mapped variant, can be stored here.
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
