/*
 * Wraps another ICommandChannelCycleData in CommandChannelCycleDataBackingObject while keeping its
 * own IsChannelUsed, Command, SolutionPosition and Concentration for single cycle kinetics. Its
 * members are plain storage, and nothing in the class copies values to or from the backing object.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity
{
  /// <summary>
  /// The list covers the command subtypes that Command may hold and the two other channel classes
  /// that can sit behind the interface-typed backing object.
  /// </summary>
  [KnownType(typeof (DualCommand))]
  [KnownType(typeof (DualPartACommand))]
  [KnownType(typeof (AnalyteCommand))]
  [KnownType(typeof (CaptureCommand))]
  [KnownType(typeof (CarryOverCommand))]
  [KnownType(typeof (EnhancementCommand))]
  [KnownType(typeof (GeneralCommand))]
  [KnownType(typeof (RegenerationCommand))]
  [KnownType(typeof (SingleCycleKineticsCommand))]
  [KnownType(typeof (SolventCorrectionClassicCommand))]
  [KnownType(typeof (WaitCommand))]
  [KnownType(typeof (WashCommand))]
  [KnownType(typeof (CommandChannelCycleData))]
  [KnownType(typeof (CommandChannelCycleDataMapped))]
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
    /// Virtual, unlike its neighbours, so a derived class can change how concentration is read or
    /// stored.
    /// </summary>
    [DataMember]
    public virtual double? Concentration { get; set; }
  }
}
