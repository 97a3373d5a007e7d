/*
 * Forms a tree of commands: each node holds a command, the position rows it runs on, and child
 * nodes of the same type. CycleDataRow keeps a list of these as the root level.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity
{
  /// <summary>
  /// PositionRows is typed by interface, so the three row classes are listed next to the command
  /// subtypes for the serializer.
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
  [KnownType(typeof (CommandPositionRow))]
  [KnownType(typeof (CommandPositionRowMapped))]
  [KnownType(typeof (CommandPositionRowMappedSingleCycleKinetics))]
  [DataContract]
  public class CommandCycleData
  {
    /// <summary>
    /// Private setter, so only this class or the serializer can replace the list; outside code can
    /// only change its contents.
    /// </summary>
    [DataMember]
    public List<CommandCycleData> ChildCommandCycleDataList { get; private set; }

    [DataMember]
    public List<ICommandPositionRow> PositionRows { get; set; }

    [DataMember]
    public BaseCommand Command { get; set; }
  }
}
