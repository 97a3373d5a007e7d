/*
 * Root of a stored method: assay steps, used and reference flow cells, running buffer, channel
 * selections, positioning and cycle run list settings, control solution lists and unit settings,
 * all serialized by data contract. KnownType lets a stored root be an ImmobilizationMethod. Only
 * two members have logic: CycleRunListSettings creates its object on first read, and a
 * deserialization callback presets PositionSortOrder before stored members are applied.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity
{
  [DataContract]
  [KnownType(typeof(Immobilization.ImmobilizationMethod))]
  public class Method
  {
    private CycleRunListSettings _cycleRunListSettings;
    private ListSortDirection _positionSortOrder;

    [DataMember]
    public AssayStepCollection AssaySteps { get; set; }

    [DataMember]
    public List<int> ReferenceFlowCells { get; set; }

    [DataMember]
    public List<int> UseFlowCells { get; set; }

    [DataMember]
    public string RunningBuffer { get; set; }

    [DataMember]
    public bool IsGxPLockedChannels { get; set; }

    // Method for cycle instance grid view data
    [DataMember]
    public int DataCollectionRate { get; set; }

    // Method for cycle instance grid view data
    [DataMember]
    public List<ChannelSelection> ChannelSelections { get; set; }

    [DataMember]
    public ConcentrationUnit ConcentrationUnit { get; set; }

    // Setting for positioning cycle instance grid view.
    [DataMember]
    public PositioningSettings PositioningSettings { get; set; }

    [DataMember]
    public CycleRunListSettings CycleRunListSettings
    {
        // Never returns null: a null field, whether unset, set to null or absent from stored data,
        // gets a new settings object on first read, which is kept, and saving also goes through
        // this getter.
        get { return _cycleRunListSettings ?? (_cycleRunListSettings = new CycleRunListSettings()); }
        set { _cycleRunListSettings = value; }
    }

    [DataMember]
    public PositioningVial CustomReagentFlaskContent { get; set; }

    [DataMember]
    public List<ControlTypeSolution> ControlTypeSolutions { get; set; }

    /// <summary>
    /// An ordered list of the positive control solution names
    /// </summary>
    [DataMember]
    public List<string> PositiveControls { get; set; }
    
    /// <summary>
    /// An ordered list of the negative control solution names
    /// </summary>
    [DataMember]
    public List<string> NegativeControls { get; set; }

    /// <summary>
    /// An ordered list of the blank control mapped channels
    /// </summary>
    [DataMember]
    public List<string> BlankControls { get; set; }

    /// <summary>
    /// The serializer calls this before reading members, without running a constructor. Stored data
    /// lacking PositionSortOrder keeps Descending; a method made with new starts at Ascending, the
    /// enum default.
    /// </summary>
    [OnDeserializing]
    void OnDeserializing(StreamingContext c)
    {
      PositionSortOrder = ListSortDirection.Descending;
    }

    [DataMember(IsRequired = false)]
    public ListSortDirection PositionSortOrder
    {
      get { return _positionSortOrder; }
      set { _positionSortOrder = value; }
    }

    [DataMember]
    public TotalVolumeGridSortOrder TotalVolumeGridSortOrder { get; set; }

    [DataMember]
    public List<ConcentrationUnitSetting> ConcentrationUnitSettings { get; set; }
  }

  /// <summary>
  /// Pairs a command type with the concentration unit used for it; Method keeps a list of these
  /// beside its single ConcentrationUnit.
  /// </summary>
  [DataContract]
  public class ConcentrationUnitSetting
  {
    [DataMember]
    public CommandType CommandType { get; set; }

    [DataMember]
    public ConcentrationUnit ConcentrationUnitType { get; set; }
  }
}
