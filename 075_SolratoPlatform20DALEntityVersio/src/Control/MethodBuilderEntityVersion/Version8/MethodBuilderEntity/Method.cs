/*
 * Serializable root of a version 8 method. It holds the assay steps, running buffer, channel
 * selections, temperatures, data collection rate, concentration unit, positioning settings,
 * control solution lists and run list settings. CycleRunListSettings is created lazily on first
 * read, and PositionSortOrder is reset before each deserialization.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(EmptyPositioningVial))]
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
            get
            {
                // Never returns null. A null field, whether never set or left null by
                // deserialization, is replaced by a new settings object on first read, and that
                // object is kept.
                return _cycleRunListSettings ?? (_cycleRunListSettings = new CycleRunListSettings());
            }
            set 
            {
                _cycleRunListSettings = value;
            }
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
        /// IsRequired false lets stored data without this element load; the OnDeserializing hook
        /// then supplies the value.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ListSortDirection PositionSortOrder
        {
            get
            {
                return _positionSortOrder;
            }
            set
            {
                _positionSortOrder = value;
            }
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext c)
        {
            // Runs before member values are read, so Descending stays only when the stored data
            // has no PositionSortOrder. Without this step, missing data would leave the enum
            // default, Ascending.
            PositionSortOrder = ListSortDirection.Descending;
        }
    }
}
