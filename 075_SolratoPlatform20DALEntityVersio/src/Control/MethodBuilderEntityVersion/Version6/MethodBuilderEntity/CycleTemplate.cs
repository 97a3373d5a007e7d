/*
 * Serves as the base for cycle templates, holding the list of commands a cycle is built from plus
 * protected key constants for derived templates. CommandList is typed as BaseCommand, so every
 * concrete command it may hold, immobilization commands included, is declared as a known type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity
{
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
  [KnownType(typeof (AbaCommand))]
  [KnownType(typeof (BaseImmobilizationCommand))]
  [KnownType(typeof (InjectImmobilizationCommand))]
  [KnownType(typeof (WashImmobilizationCommand))]
  [DataContract]
  public class CycleTemplate
  {
    /// <summary>
    /// Constants are never serialized; because they are protected, only this class and its
    /// subclasses can see them.
    /// </summary>
    protected const string AprogKey = "Aprog";
    protected const string DefaultModeRowKey = "DefaultModeRow";
    protected const string ModeOneHertzKey = "ModeOneHertz";
    protected const string ModeTenHertzKey = "ModeTenHertz";

    /// <summary>
    /// Protected setter, so outside code can change the list's contents but cannot replace the
    /// list.
    /// </summary>
    [DataMember]
    public List<BaseCommand> CommandList { get; protected set; }
  }
}
