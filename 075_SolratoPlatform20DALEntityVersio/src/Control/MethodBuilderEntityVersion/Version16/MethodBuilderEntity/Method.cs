/*
 * The root data contract of a method: its assay steps, flow-cell and channel choices, running
 * buffer, data rate, concentration units, positioning, control solutions, sort orders and cycle
 * run list view. Two members use backing fields to shape what deserialization leaves behind. A
 * missing cycle run list settings object is replaced on first read, and a position sort order
 * absent from stored data ends up as Descending.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity
{
    /// <summary>
    /// Lets a member declared as Method carry an ImmobilizationMethod through serialization.
    /// </summary>
    [KnownType(typeof (ImmobilizationMethod))]
    [DataContract]
    public class Method
    {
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
        /// The serializer does not run constructors, so this field can be null after reading data
        /// that lacks the member.
        /// </summary>
        private CycleRunListSettings _cycleRunListSettings;
        [DataMember]
        public CycleRunListSettings CycleRunListSettings
        {
            // Creates and keeps an empty settings object on first read when the field is null, so
            // the getter never returns null; setting null only defers that to the next read.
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
        /// Without the hook below, the default would be Ascending, the zero value of
        /// ListSortDirection.
        /// </summary>
        private ListSortDirection _positionSortOrder;
        /// <summary>
        /// Optional: stored methods without this element still load, keeping the value set before
        /// members are read.
        /// </summary>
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

        /// <summary>
        /// Runs before any member is read from the stream, so defaults set here apply only when the
        /// data leaves a member out.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext c)
        {
            // E.g. stored data without PositionSortOrder loads as Descending; data holding
            // Ascending overwrites this and loads as Ascending.
            PositionSortOrder = ListSortDirection.Descending;
        }
    }
}
