/*
 * Version 17 method contract: assay steps, flow-cell and channel choices, running buffer, data
 * rate, units, positioning, cycle run list settings, controls and sort orders. It names
 * ImmobilizationMethod as a known type so that subtype can travel where Method is declared. Two
 * properties use backing fields: cycle run list settings are created on first read, and position
 * sort order gets its default from a deserialization callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity
{
    [DataContract(Name = @"Method")]
    [KnownType(typeof(ImmobilizationMethod))]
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

        [DataMember]
        public int DataCollectionRate { get; set; }

        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; }

        [DataMember(IsRequired = false)]
        public ConcentrationUnit ConcentrationUnit { get; set; }

        [DataMember(IsRequired = false)]
        public PositioningSettings PositioningSettings { get; set; }

        [DataMember(IsRequired = false)]
        public CycleRunListSettings CycleRunListSettings
        {
            // Creates an empty settings object on first read, so the getter never returns null,
            // even after null is assigned; serialization therefore writes an empty settings object
            // rather than a null element.
            get { return _cycleRunListSettings ?? (_cycleRunListSettings = new CycleRunListSettings()); }
            set => _cycleRunListSettings = value;
        }

        [DataMember(IsRequired = false)]
        public PositioningVial CustomReagentFlaskContent { get; set; }

        /// <summary>
        /// The control lists below are optional and stay null when the data omits them.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<ControlTypeSolution> ControlTypeSolutions { get; set; }

        [DataMember(IsRequired = false)]
        public List<string> PositiveControls { get; set; }

        [DataMember(IsRequired = false)]
        public List<string> NegativeControls { get; set; }

        [DataMember(IsRequired = false)]
        public List<string> BlankControls { get; set; }

        [DataMember(IsRequired = false)]
        public ListSortDirection PositionSortOrder
        {
            get => _positionSortOrder;
            set { _positionSortOrder = value; }
        }

        [DataMember(IsRequired = false)]
        public TotalVolumeGridSortOrder TotalVolumeGridSortOrder { get; set; }

        [DataMember(IsRequired = false)]
        public List<ConcentrationUnitSetting> ConcentrationUnitSettings { get; set; }

        /// <summary>
        /// The data contract serializer runs no constructors or field initializers, so this
        /// callback, run before members are read, sets Descending; data without PositionSortOrder
        /// keeps Descending, while an object made with new starts at Ascending, the zero value.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext c)
        {
            PositionSortOrder = ListSortDirection.Descending;
        }
    }
}
