/*
 * Data contract for a whole version 2 method, from assay steps and instrument settings to
 * positioning and control lists. Run list settings are created on first read, and the sort order
 * gets its default before deserialization fills the members.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity
{
    /// <summary>
    /// Lets CustomReagentFlaskContent hold an EmptyPositioningVial in serialized form, though it is
    /// declared as PositioningVial.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EmptyPositioningVial))]
    public class Method
    {
        #region Members

        private CycleRunListSettings _cycleRunListSettings;

        private ListSortDirection _positionSortOrder;
        #endregion
        #region Properties

        [DataMember]
        public AssayStepCollection AssaySteps { get; set; }

        [DataMember]
        public string RunningBuffer { get; set; }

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
            // Creates an empty settings object on first read, so callers never get null, even
            // after setting null or reading a document without this member.
            get { return _cycleRunListSettings ?? (_cycleRunListSettings = new CycleRunListSettings()); }
            set { _cycleRunListSettings = value; }
        }

        [DataMember]
        public PositioningVial CustomReagentFlaskContent { get; set; }

        [DataMember]
        public List<string> PositiveControls { get; set; }

        [DataMember]
        public List<string> NegativeControls { get; set; }

        [DataMember]
        public List<string> BlankControls { get; set; }

        #endregion

        #region Private Functions

        /// <summary>
        /// Optional in stored documents; when absent, the value set in OnDeserializing stays.
        /// </summary>
        [DataMember(IsRequired = false )]
        public ListSortDirection PositionSortOrder
        {
            get { return _positionSortOrder; }
            set { _positionSortOrder = value; }
        }


        /// <summary>
        /// Runs before members are read, and the serializer skips constructors, so this is where
        /// the default goes: ListSortDirection's zero value is Ascending, but a document lacking
        /// PositionSortOrder ends up Descending.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext c)
        {
            PositionSortOrder = ListSortDirection.Descending;
        }
        #endregion
    }
}
