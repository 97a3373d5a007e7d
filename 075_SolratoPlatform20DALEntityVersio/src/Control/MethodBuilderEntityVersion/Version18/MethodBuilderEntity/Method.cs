/*
 * Holds a whole method in this contract version: assay steps, flow cell and channel choices,
 * running buffer, units, positioning and cycle run list settings, control solutions and sort
 * orders, with ImmobilizationMethod declared a known type. Two members cover gaps in stored data.
 * CycleRunListSettings is created on first read, and OnDeserializing sets PositionSortOrder before
 * the serializer fills any member.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity
{
    [DataContract]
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

        [DataMember]
        public ConcentrationUnit ConcentrationUnit { get; set; }

        [DataMember]
        public PositioningSettings PositioningSettings { get; set; }

        /// <summary>
        /// Never returns null: a missing value, whether after reading old data or after setting
        /// null, is replaced by a new CycleRunListSettings on the next get, and that instance is
        /// then kept and serialized.
        /// </summary>
        [DataMember]
        public CycleRunListSettings CycleRunListSettings { get => _cycleRunListSettings ?? (_cycleRunListSettings = new CycleRunListSettings()); set => _cycleRunListSettings = value; }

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
        /// Optional in stored data; when the element is absent, the value set in OnDeserializing
        /// stays.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ListSortDirection PositionSortOrder { get => _positionSortOrder; set => _positionSortOrder = value; }

        [DataMember]
        public TotalVolumeGridSortOrder TotalVolumeGridSortOrder { get; set; }

        [DataMember]
        public List<ConcentrationUnitSetting> ConcentrationUnitSettings { get; set; }

        /// <summary>
        /// Runs before members are read, so data lacking PositionSortOrder loads as Descending
        /// rather than Ascending, the enum's zero default, while data with the element overwrites
        /// it. A Method built with new keeps Ascending, since this runs only on deserialization.
        /// </summary>
        [OnDeserializing]
        // ReSharper disable once UnusedMember.Local
        // ReSharper disable once UnusedParameter.Local
        private void OnDeserializing(StreamingContext c)
        {
            PositionSortOrder = ListSortDirection.Descending;
        }
    }
}
