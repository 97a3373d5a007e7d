/*
 * Wraps another ICommandChannelCycleData, adding a suffix for the solution name and its own copies
 * of the used flag, command and solution position. The wrapped object may be any of the three
 * channel cycle data types listed below, so wrappers can nest.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity
{
    /// <summary>
    /// Besides the command types, the three channel data types are listed because the backing
    /// object is declared as the interface and needs a concrete known type to be written and read
    /// back.
    /// </summary>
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
        /// Held apart from the wrapper's own IsChannelUsed, Command and SolutionPosition; nothing
        /// in this class keeps the two sets of values in step.
        /// </summary>
        [DataMember] public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }
        [DataMember] public string SolutionPostSuffix { get; set; }
        [DataMember] public bool IsChannelUsed { get; set; }
        [DataMember] public BaseCommand Command { get; set; }
        [DataMember] public InjectPosition SolutionPosition { get; set; }
    }
}
