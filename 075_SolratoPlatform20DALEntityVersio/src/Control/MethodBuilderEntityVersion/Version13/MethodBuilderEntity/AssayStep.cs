using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity
{
  /// <summary>
  /// Class AssayStep.
  /// </summary>
  [DataContract]
  [KnownType(typeof(AssayStepImmobilization))]
  public class AssayStep
  {
    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>The name.</value>
    [DataMember]
    public string Name { get; set; }

    /// <summary>
    /// Backing field with no extra logic; the DataMember on the property below is what gets
    /// serialized, so renaming this field does not affect stored data.
    /// </summary>
    int _nameIdentifier;

    /// <summary>
    /// Identifier of Name used to get new merged names for the uniqueness.
    /// </summary>
    [DataMember]
    public int NameIdentifier
    {
      // Plain getter; the value is only meaningful together with Name when names are merged and
      // must stay unique.
      get
      {
        return _nameIdentifier;
      }
      // No validation here: any int read from a stored method is accepted as is, including zero
      // and negative values.
      set
      {
        _nameIdentifier = value;
      }
    }

    /// <summary>
    /// Plain backing field; the serialized name of this value is "Type", set on the property
    /// attribute, not the field or property name.
    /// </summary>
    private AssayStepType _assayStepType;

    /// <summary>
    /// Gets or sets the type.
    /// </summary>
    /// <value>The type.</value>
    [DataMember(Name = "Type")]
    public AssayStepType AssayStepType
    {
      // Reads the stored type unchanged; existing data is keyed on the contract name "Type", so
      // the property can be renamed but that name must stay.
      get
      {
        return _assayStepType;
      }
      // No range check, so an enum value unknown to this version is stored as read.
      set
      {
        _assayStepType = value;
      }
    }

    /// <summary>
    /// Gets or sets the cycle run list.
    /// </summary>
    /// <value>The cycle run list.</value>
    [DataMember(Name = "CycleRunList")]
    public AssayStepCycleRunCollection CycleRunCollection { get; set; }

    /// <summary>
    /// Gets or sets the total cycle run list.
    /// </summary>
    /// <value>
    /// The total cycle run list.
    /// </value>
    [DataMember(Name = "TotalCycleRunList")]
    public AssayStepCycleRunCollection TotalCycleRunCollection { get; set; }

    /// <summary>
    /// Gets or sets the cycle template.
    /// </summary>
    /// <value>The cycle template.</value>
    [DataMember(Name = "Cycle")]
    public CycleTemplate CycleTemplate { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is gx p locked.
    /// </summary>
    /// <value><c>true</c> if this instance is gx p locked; otherwise, <c>false</c>.</value>
    [DataMember(Name = "IsGxPLocked")]
    public bool IsGxPLocked { get; set; }

    /// <summary>
    /// Gets or sets the child steps.
    /// </summary>
    /// <value>The child steps.</value>
    [DataMember]
    public AssayStepCollection ChildSteps { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is the first of possibly more than one child steps.
    /// </summary>
    [DataMember]
    public bool First { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is the last of possibly more than one child steps.
    /// </summary>
    [DataMember]
    public bool Last { get; set; }

    /// <summary>
    /// Gets or sets the every.
    /// </summary>
    /// <value>The every.</value>
    [DataMember]
    public int Every { get; set; }

    /// <summary>
    /// Gets or sets the distribute.
    /// </summary>
    /// <value>The distribute.</value>
    [DataMember]
    public int Distribute { get; set; }

    /// <summary>
    /// Gets or sets the type of the recurrence.
    /// </summary>
    /// <value>The type of the recurrence.</value>
    [DataMember]
    public RecurrenceType RecurrenceType { get; set; }

    /// <summary>
    /// Gets or sets the analysis temperature.
    /// </summary>
    /// <value>The analysis temperature.</value>
    [DataMember]
    public int AnalysisTemperature { get; set; }

    /// <summary>
    /// Gets or sets the channel selections.
    /// </summary>
    /// <value>The channel selections.</value>
    [DataMember]
    public List<ChannelSelection> ChannelSelections { get; set; }
  }
}
