/*
 * Serializable method definition holding assay steps, buffer, channel, temperature, positioning
 * and control solution settings. Two members guard deserialization defaults: the cycle run list
 * settings are created on first read when null, and a pre-deserialization hook sets the sort order
 * before stored values arrive.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.PositioningEntity;
using MethodRunInjectionControlType = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.MethodRunInjectionControlType;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity
{
    /// <summary>
    /// Registers EmptyPositioningVial so it can be restored where a member is declared with a
    /// broader type.
    /// </summary>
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
            // The getter lazily creates default settings, so it never returns null; after null is
            // assigned, the next read returns a new, empty CycleRunListSettings.
            get => _cycleRunListSettings ?? (_cycleRunListSettings = new CycleRunListSettings());
            set => _cycleRunListSettings = value;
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
            get => _positionSortOrder;
            set => _positionSortOrder = value;
        }

        /// <summary>
        /// This hook runs before members are read. The serializer calls no constructor, so without
        /// it a stream lacking PositionSortOrder would leave Ascending, the enum's zero value,
        /// instead of Descending; a stored value still overwrites it.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext c)
        {
            PositionSortOrder = ListSortDirection.Descending;
        }
    }
}
