/*
 * Defines the data contract for a whole method: assay steps, reference and measured flow cells,
 * running buffer, channel selections, units, positioning, cycle run list settings, control
 * solutions and plate layout options. The known type entry lets a member declared as this class
 * carry an immobilization method. Two members guard defaults the serializer would otherwise skip:
 * the cycle run list settings are created on first read, and the position sort order is preset
 * before members are filled.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(ImmobilizationMethod))]
    public class Method
    {
        [DataMember]
        public AssayStepCollection AssaySteps { get; set; }

        /// <summary>
        ///     Stores the flow cell indexes which are assigned as reference.
        /// </summary>
        [DataMember]
        public List<int> ReferenceFlowCells { get; set; }

        /// <summary>
        ///     Stores the flow cell indexes which are assigned as measured.
        /// </summary>
        [DataMember]
        public List<int> UseFlowCells { get; set; }

        /// <summary>
        ///     Stores the name of the running buffer to guide the flow path configuration creat
        /// </summary>
        [DataMember]
        public string RunningBuffer { get; set; }

        /// <summary>
        ///     Name IsGxPLockedChannels is kept as such for data contract.
        /// </summary>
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

        private CycleRunListSettings _cycleRunListSettings;

        [DataMember]
        public CycleRunListSettings CycleRunListSettings
        {
            // Lazily creates and caches an empty settings object, so callers never get null, even
            // after a null assignment or loading data that lacks the element. Serialization also
            // reads through this getter and so writes the created object.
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
        /// Not required, so older data without this element still loads and keeps the value preset
        /// by OnDeserializing.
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
        /// The serializer runs no constructor, so this hook runs before members are read and sets
        /// Descending as the default, which stored data then overrides. For example, a saved method
        /// missing the element loads as Descending, while new Method() starts at Ascending, the
        /// enum's zero value.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext c)
        {
            PositionSortOrder = ListSortDirection.Descending;
        }
    }
}
