using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity
{
  /// <summary>
  /// Class BaseCommand.
  /// </summary>
  [DataContract]
  [KnownType(typeof(BaseImmobilizationCommand))]
  [KnownType(typeof(InjectImmobilizationCommand))]
  [KnownType(typeof(WashImmobilizationCommand))]
  [KnownType(typeof(AbaCommand))]
  [KnownType(typeof(AnalyteCommand))]
  [KnownType(typeof(CaptureCommand))]
  [KnownType(typeof(CarryOverCommand))]
  [KnownType(typeof(DualCommand))]
  [KnownType(typeof(DualPartACommand))]
  [KnownType(typeof(EnhancementCommand))]
  [KnownType(typeof(GeneralCommand))]
  [KnownType(typeof(RegenerationCommand))]
  [KnownType(typeof(SingleCycleKineticsCommand))]
  [KnownType(typeof(SolventCorrectionClassicCommand))]
  [KnownType(typeof(WaitCommand))]
  [KnownType(typeof(WashCommand))]
  public abstract class BaseCommand
  {
    /// <summary>
    /// Gets or sets the child commands.
    /// </summary>
    /// <value>The child commands.</value>
    [DataMember]
    public List<BaseCommand> ChildCommands { get; private set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance use running buffer.
    /// </summary>
    /// <value><c>true</c> if this instance use running buffer; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool UseRunningBuffer { get; set; }

    /// <summary>
    /// Gets or sets the unique id.
    /// </summary>
    /// <value>The unique id.</value>
    [DataMember]
    public Guid UniqueId { get; private set; }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>The name.</value>
    [DataMember]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the comment.
    /// </summary>
    /// <value>The comment.</value>
    [DataMember]
    public string Comment { get; set; }

    /// <summary>
    /// Gets or sets the version.
    /// </summary>
    /// <value>The version.</value>
    [DataMember]
    public string Version { get; set; }

    /// <summary>
    /// Plain backing field; the value is serialized under the contract name "Type", which old data
    /// relies on.
    /// </summary>
    private CommandType _commandType;

    /// <summary>
    /// Gets or sets the type.
    /// </summary>
    /// <value>The type.</value>
    [DataMember(Name = "Type")]
    public CommandType CommandType
    {
      // Returns the stored command type unchanged; derived command classes do not override it.
      get
      {
        return _commandType;
      }
      // No range check: an enum value read from data is kept even if this version does not define
      // it.
      set
      {
        _commandType = value;
      }
    }

    /// <summary>
    /// Backing field for NameIdentifier; only the property carries the DataMember, so the field
    /// name is free to change.
    /// </summary>
    int _nameIdentifier;

    /// <summary>
    /// Identifier of Name used to get new merged names for the uniqueness.
    /// </summary>
    [DataMember]
    public int NameIdentifier
    {
      // Used together with Name to build merged names that stay unique; the value itself is not
      // interpreted here.
      get
      {
        return _nameIdentifier;
      }
      // Accepts any int, including zero or duplicates; uniqueness is not enforced in this class.
      set
      {
        _nameIdentifier = value;
      }
    }

    /// <summary>
    /// Gets or sets the flow cell selection.
    /// </summary>
    /// <value>The flow cell selection.</value>
    [DataMember]
    public FlowCellSelectionType FlowCellSelection { get; set; }

    /// <summary>
    /// Gets or sets the custom variables.
    /// </summary>
    /// <value>The custom variables.</value>
    [DataMember]
    public List<CustomVariable> CustomVariables { get; set; }

    /// <summary>
    /// Gets or sets the positioning group.
    /// </summary>
    /// <value>
    /// The positioning group.
    /// </value>
    [DataMember]
    public PositioningGroup PositioningGroup { get; set; }

    /// <summary>
    /// Gets or sets the mix solution.
    /// </summary>
    /// <value>
    /// The mix solution.
    /// </value>
    [DataMember]
    public string MixSolution { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is mix.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is mix; otherwise, <c>false</c>.
    /// </value>
    [DataMember]
    public virtual bool IsMix { get { return false; } set { } }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is mix solution variable.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is mix solution variable; otherwise, <c>false</c>.
    /// </value>
    [DataMember]
    public virtual bool IsMixSolutionVariable { get { return false; } set { } }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is mix fraction variable.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is mix fraction variable; otherwise, <c>false</c>.
    /// </value>
    [DataMember]
    public virtual bool IsMixFractionVariable { get { return false; } set { } }

    /// <summary>
    /// Get or sets the mix solution group.
    /// </summary>
    /// <value>
    /// The mix solution group.
    /// </value>
    [DataMember]
    public PositioningGroup MixSolutionGroup { get; set; }

    /// <summary>
    /// Get or sets the mix well group.
    /// </summary>
    /// <value>
    /// The mix well group.
    /// </value>
    [DataMember]
    public PositioningGroup MixWellGroup { get; set; }

    /// <summary>
    /// Gets or sets the predip group.
    /// </summary>
    /// <value>
    /// The predip group.
    /// </value>
    [DataMember]
    public PositioningGroup PredipGroup { get; set; }

    /// <summary>
    /// Gets or sets the predip mix solution group.
    /// </summary>
    /// <value>
    /// The predip mix solution group.
    /// </value>
    [DataMember]
    public PositioningGroup PredipMixSolutionGroup { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is solution variable.
    /// </summary>
    /// <value><c>true</c> if this instance is solution variable; otherwise, <c>false</c>.</value>
    [DataMember]
    public virtual bool IsSolutionVariable { get { return false; } set { } }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is solution variable.
    /// </summary>
    /// <value><c>true</c> if this instance is solution variable; otherwise, <c>false</c>.</value>
    [DataMember]
    public virtual bool IsSolutionFlankingVariable { get { return false; } set { } }

    /// <summary>
    /// Gets or sets the name of the solution.
    /// </summary>
    /// <value>The name of the solution.</value>
    [DataMember]
    public virtual string SolutionName { get { return String.Empty; } set { } }

    /// <summary>
    /// Gets or sets the name of the solution.
    /// </summary>
    /// <value>The name of the solution.</value>
    [DataMember]
    public virtual string SolutionNameFlanking { get { return String.Empty; } set { } }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is contact time variable.
    /// </summary>
    /// <value><c>true</c> if this instance is contact time variable; otherwise, <c>false</c>.</value>
    [DataMember]
    public virtual bool IsFlankingContactTimeVariable { get { return false; } set { } }

    /// <summary>
    /// Gets or sets the flanking contact time.
    /// </summary>
    /// <value>
    /// The flanking contact time.
    /// </value>
    [DataMember]
    public virtual int FlankingContactTime { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is concentration variable.
    /// </summary>
    /// <value><c>true</c> if this instance is concentration variable; otherwise, <c>false</c>.</value>
    [DataMember]
    public virtual bool IsConcentrationVariable { get { return false; } set { } }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is dilution variable.
    /// </summary>
    /// <value><c>true</c> if this instance is dilution variable; otherwise, <c>false</c>.</value>
    [DataMember]
    public virtual bool IsDilutionVariable { get { return false; } set { } }

    /// <summary>
    /// Gets or sets the dilution.
    /// </summary>
    /// <value>The dilution.</value>
    [DataMember]
    public virtual double? Dilution { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is molecular weight variable.
    /// </summary>
    /// <value><c>true</c> if this instance is molecular weight variable; otherwise, <c>false</c>.</value>
    [DataMember]
    public virtual bool IsMolecularWeightVariable { get { return false; } set { } }

    /// <summary>
    /// Gets or sets the fraction (this is number of mix wells for this command).
    /// </summary>
    /// <value>The fraction.</value>
    [DataMember(Name = "Fraction")]
    public virtual int MixFraction { get; set; }

    /// <summary>
    /// Gets or sets the stabilization period.
    /// </summary>
    /// <value>The stabilization period.</value>
    [DataMember]
    public virtual int StabilizationPeriod { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is stabilization period.
    /// </summary>
    /// <value><c>true</c> if this instance is stabilization period; otherwise, <c>false</c>.</value>
    [DataMember]
    public virtual bool IsStabilizationPeriod { get { return false; } set { } }

    /// <summary>
    /// Gets or sets the flow rate.
    /// </summary>
    /// <value>The flow rate.</value>
    [DataMember]
    public virtual int FlowRate { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is flow rate variable.
    /// </summary>
    /// <value><c>true</c> if this instance is flow rate variable; otherwise, <c>false</c>.</value>
    [DataMember]
    public virtual bool IsFlowRateVariable { get { return false; } set { } }

    /// <summary>
    /// Gets or sets the dissociation time.
    /// </summary>
    /// <value>The dissociation time.</value>
    [DataMember]
    public virtual int DissociationTime { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is dissociation time variable.
    /// </summary>
    /// <value><c>true</c> if this instance is dissociation time variable; otherwise, <c>false</c>.</value>
    [DataMember]
    public virtual bool IsDissociationTimeVariable { get; set; }

    /// <summary>
    /// Gets or sets the contact time.
    /// </summary>
    /// <value>The contact time.</value>
    [DataMember]
    public virtual int ContactTime { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is contact time variable.
    /// </summary>
    /// <value><c>true</c> if this instance is contact time variable; otherwise, <c>false</c>.</value>
    [DataMember]
    public virtual bool IsContactTimeVariable { get { return false; } set { } }

    /// <summary>
    /// Gets or sets the wait time.
    /// </summary>
    /// <value>The wait time.</value>
    [DataMember]
    public virtual double WaitTime { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is wait time variable.
    /// </summary>
    /// <value><c>true</c> if this instance is wait time variable; otherwise, <c>false</c>.</value>
    [DataMember]
    public virtual bool IsWaitTimeVariable { get { return false; } set { } }

    /// <summary>
    /// Gets or sets a value indicating whether this instance use predip position.
    /// </summary>
    /// <value><c>true</c> if this instance use predip position; otherwise, <c>false</c>.</value>
    [DataMember]
    public virtual bool UsePredipPosition { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance use predip mix solution position.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance use predip mix solution position; otherwise, <c>false</c>.
    /// </value>
    [DataMember]
    public virtual bool UsePredipMixSolutionPosition { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is high viscosity.
    /// </summary>
    /// <value><c>true</c> if this instance is high viscosity; otherwise, <c>false</c>.</value>
    [DataMember]
    public virtual bool IsHighViscosity { get { return false; } set { } }

    /// <summary>
    /// Gets or sets the mix well volume.
    /// </summary>
    /// <value>The mix well volume.</value>
    [DataMember]
    public virtual int MixWellVolume { get; set; }
  }
}
