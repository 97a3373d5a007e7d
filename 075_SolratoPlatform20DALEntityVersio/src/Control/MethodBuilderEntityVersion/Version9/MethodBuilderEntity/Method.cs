/*
 * Top-level stored method: its assay steps, running buffer, channel, tray, concentration unit,
 * positioning and control solution settings. Two members carry logic: CycleRunListSettings creates
 * a default object on first read, and a deserialization callback presets PositionSortOrder so that
 * stored data without that member loads as Descending.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(EmptyPositioningVial))]
    public class Method
    {
        [DataMember] public AssayStepCollection AssaySteps { get; set; }
        [DataMember] public string RunningBuffer { get; set; }
        [DataMember] public bool IsGxPLockedChannels { get; set; }
        [DataMember] public int DataCollectionRate { get; set; }
        [DataMember] public bool TrayTemperatureFixed { get; set; }
        [DataMember] public int TrayTemperature { get; set; }
        [DataMember] public List<ChannelSelection> ChannelSelections { get; set; }
        [DataMember] public ConcentrationUnitType ConcentrationUnit { get; set; }
        [DataMember] public PositioningSettings PositioningSettings { get; set; }

        private CycleRunListSettings _cycleRunListSettings;

        [DataMember]
        public CycleRunListSettings CycleRunListSettings
        {
            // The getter never returns null: a missing value, whether from stored data or a newly
            // built object, is replaced by a new CycleRunListSettings on first read and kept;
            // setting null only defers that until the next read.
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

        private ListSortDirection _positionSortOrder;

        /// <summary>
        /// IsRequired = false lets data lacking this member load without error; the value then
        /// stays as OnDeserializing set it.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ListSortDirection PositionSortOrder
        {
            get => _positionSortOrder;
            set => _positionSortOrder = value;
        }

        /// <summary>
        /// Runs before members are read, so it sets a default that stored data can override.
        /// Example: data with PositionSortOrder Ascending ends Ascending, data without it ends
        /// Descending, while a Method made with new starts at Ascending, the enum's zero value.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing (StreamingContext c)
        {
            PositionSortOrder = ListSortDirection.Descending;
        }
    }
}
