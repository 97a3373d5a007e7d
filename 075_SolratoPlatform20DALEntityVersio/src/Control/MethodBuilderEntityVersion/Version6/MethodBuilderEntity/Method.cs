/*
 * Holds a complete method: assay steps, buffer, channel choices, temperatures, units, positioning
 * and cycle run list settings, and lists of control solutions. Two members use explicit fields:
 * the cycle run list settings are created on first read, and the position sort order gets a
 * default during deserialization.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity
{
  [KnownType(typeof (EmptyPositioningVial))]
  [DataContract]
  public class Method
  {
    private CycleRunListSettings _cycleRunListSettings;

    private ListSortDirection _positionSortOrder;

    [DataMember]
    public AssayStepCollection AssaySteps { get; set; }

    [DataMember]
    public string RunningBuffer { get; set; }

    [DataMember]
    public bool IsGxPLockedChannels { get; set; }

    [DataMember]
    public int DataCollectionRate { get; set; }

    [DataMember]
    public bool TrayTemperatureFixed { get; set; }

    [DataMember]
    public int TrayTemperature { get; set; }

    [DataMember]
    public List<ChannelSelection> ChannelSelections { get; set; }

    [DataMember]
    public ConcentrationUnitType ConcentrationUnit { get; set; }

    [DataMember]
    public PositioningSettings PositioningSettings { get; set; }

    [DataMember]
    public CycleRunListSettings CycleRunListSettings
    {
      // Never returns null: when the settings were set to null or were absent from the data, the
      // first read creates an empty instance and keeps it.
      get { return _cycleRunListSettings ?? (_cycleRunListSettings = new CycleRunListSettings()); }
      set { _cycleRunListSettings = value; }
    }

    [DataMember]
    public PositioningVial CustomReagentFlaskContent { get; set; }

    [DataMember]
    public List<ControlTypeSolution> ControlTypeSolutions { get; set; }

    [DataMember]
    public List<string> PositiveControls { get; set; }

    [DataMember]
    public List<string> NegativeControls { get; set; }

    [DataMember]
    public List<string> BlankControls { get; set; }

    [DataMember(IsRequired = false)]
    public ListSortDirection PositionSortOrder
    {
      get { return _positionSortOrder; }
      set { _positionSortOrder = value; }
    }

    /// <summary>
    /// DataContractSerializer skips constructors, so this runs before members are read. If
    /// PositionSortOrder is absent, the value stays Descending; otherwise the stored value replaces
    /// it. A Method made with new starts at Ascending, the enum's zero value.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext c)
    {
      PositionSortOrder = ListSortDirection.Descending;
    }
  }
}
