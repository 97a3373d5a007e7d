/*
 * Holds one channel's settings inside a position row: its command, injection position, whether the
 * channel is used, and the solution's name, concentration, dilution and molecular weight, plus
 * custom variable values. It is the plain ICommandChannelCycleData that
 * CommandPositionRow.Channels and the mapped wrappers hold, and it is persisted through
 * DataContractSerializer.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity
{
  /// <summary>
  /// Command is declared as BaseCommand, so every concrete command that may be stored in it has to
  /// be listed here, or DataContractSerializer rejects it when reading.
  /// </summary>
  [KnownType(typeof (DualCommand))]
  [KnownType(typeof (DualPartACommand))]
  [KnownType(typeof (AnalyteCommand))]
  [KnownType(typeof (CaptureCommand))]
  [KnownType(typeof (CarryOverCommand))]
  [KnownType(typeof (WaitCommand))]
  [KnownType(typeof (WashCommand))]
  [KnownType(typeof (EnhancementCommand))]
  [KnownType(typeof (GeneralCommand))]
  [KnownType(typeof (RegenerationCommand))]
  [KnownType(typeof (SingleCycleKineticsCommand))]
  [KnownType(typeof (SolventCorrectionClassicCommand))]
  [DataContract]
  public class CommandChannelCycleData : ICommandChannelCycleData
  {
    [DataMember]
    public List<CustomVariable> CustomVariableValues { get; private set; }

    [DataMember]
    public int ChannelNumber { get; set; }

    [DataMember]
    public BaseCommand Command { get; set; }

    [DataMember]
    public InjectPosition SolutionPosition { get; set; }

    [DataMember]
    public bool IsChannelUsed { get; set; }

    [DataMember]
    public string SolutionName { get; set; }

    [DataMember]
    public double? Concentration { get; set; }

    [DataMember]
    public double? Dilution { get; set; }

    [DataMember]
    public double? MolecularWeight { get; set; }
  }
}
