/*
 * Channel cycle data wrapper for single cycle kinetics: like the mapped variant it points at a
 * backing ICommandChannelCycleData and keeps its own used flag, command and solution position, but
 * it carries a Concentration instead of a solution name suffix.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity
{
    /// <summary>
    /// This list matches the one on CommandChannelCycleDataMapped apart from naming that class in
    /// place of this one, so either wrapper or the plain data class can sit in the backing object.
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
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    public class CommandChannelCycleDataMappedSingleCycleKinetics: ICommandChannelCycleData
    {
        [DataMember] public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }
        [DataMember] public bool IsChannelUsed { get; set; }
        [DataMember] public BaseCommand Command { get; set; }
        [DataMember] public InjectPosition SolutionPosition { get; set; }
        /// <summary>
        /// Virtual, so a derived class can supply the concentration differently; it is null when no
        /// concentration is set.
        /// </summary>
        [DataMember] public virtual double? Concentration { get; set; }
    }
}
