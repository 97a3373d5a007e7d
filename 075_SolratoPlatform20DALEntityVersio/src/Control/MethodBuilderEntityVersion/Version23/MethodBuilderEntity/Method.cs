/*
 * Represents a whole method for storage through data contracts: assay steps, flow cell and channel
 * choices, running buffer, units, positioning, control solution lists, and several grid and layout
 * settings. Most members are plain auto properties, and two use backing fields.
 * CycleRunListSettings creates its settings object the first time it is read, and
 * PositionSortOrder gets a default value while the object is being deserialized. The KnownType
 * attribute lets ImmobilizationMethod instances be read and written wherever a Method is expected.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(ImmobilizationMethod))]

    public class Method
    {
        /// <summary>
        /// Stays null until the CycleRunListSettings property is first read or set.
        /// </summary>
        private CycleRunListSettings _cycleRunListSettings;
        private ListSortDirection _positionSortOrder;

        [DataMember]
        public AssayStepCollection AssaySteps { get; set; }

        [DataMember]
        public List<int> ReferenceFlowCells { get; set; }

        [DataMember]
        public List<int> UseFlowCells { get; set; }

        [DataMember]
        public bool IsGxPLockedFlowCells { get; set; }

        [DataMember]
        public string RunningBuffer { get; set; }

        [DataMember]
        public bool IsGxPLockedChannels { get; set; }

        [DataMember]
        public int DataCollectionRate { get; set; }

        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; }

        [DataMember]
        public ConcentrationUnit ConcentrationUnit { get; set; }

        [DataMember]
        public PositioningSettings PositioningSettings { get; set; }

        [DataMember]
        public CycleRunListSettings CycleRunListSettings
        {
            // This getter never returns null: if the field is null, either on a new object or
            // after null is assigned, the next read puts a new default settings object in its
            // place. The serializer also reads through this getter, so a Method saved with no
            // settings still writes an empty settings object.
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

        /// <summary>
        /// IsRequired = false lets older data that lacks this member still load. In that case the
        /// value stays Descending, as set in OnDeserializing.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ListSortDirection PositionSortOrder
        {
            get { return _positionSortOrder; }
            set { _positionSortOrder = value; }
        }

        [DataMember]
        public PlateLayoutVariableSettings PlateLayoutVariableSettings { get; set; }

        [DataMember]
        public TotalVolumeGridSortOrder TotalVolumeGridSortOrder { get; set; }

        [DataMember]
        public List<ConcentrationUnitSetting> ConcentrationUnitSettings { get; set; }

        /// <summary>
        /// DataContractSerializer does not run constructors, so this callback sets the default
        /// before any members are read. A stored PositionSortOrder then overwrites it, and data
        /// without one ends up Descending instead of the enum's zero value, Ascending.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext c)
        {
            PositionSortOrder = ListSortDirection.Descending;
        }
    }
}
