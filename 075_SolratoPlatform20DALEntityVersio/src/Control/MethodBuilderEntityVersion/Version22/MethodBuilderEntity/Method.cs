using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity
{
    /// <summary>
    /// An Assay Step is the smallest top-level element of the sensorgram.
    /// The method contains one or more assay steps (1-n).
    /// Commands like inject, wash are sequencially determined in a command list which is part of an assay step.
    /// During the run, the assay step contains one or more assay step cycle run data.
    /// The position list contained in the method has no relnaships to this list, but during  positioning this list will be changed as the position instance.
    /// </summary>
    [KnownType(typeof(ImmobilizationMethod))]
    [DataContract]
    public class Method
    {
        #region Fields

        /// <summary>
        /// Backing field for the lazily created settings. It stays null after deserialization when
        /// the file has no such member or stores it as null.
        /// </summary>
        CycleRunListSettings _cycleRunListSettings;
        /// <summary>
        /// Backing field for PositionSortOrder. Its value after reading a file is set in
        /// OnDeserializing, not here.
        /// </summary>
        ListSortDirection _positionSortOrder;

        #endregion

        #region Properties

        /// <summary>
        /// AssayStepCollection
        /// <see cref="Method.AssaySteps"/>
        /// </summary>
        [DataMember]
        public AssayStepCollection AssaySteps { get; set; }

        /// <summary>
        /// Reference FlowCells
        /// <see cref="Method.ReferenceFlowCells"/>
        /// </summary>
        [DataMember]
        public List<int> ReferenceFlowCells { get; set; }

        /// <summary>
        /// Use FlowCells
        /// <see cref="Method.UseFlowCells"/>
        /// </summary>
        [DataMember]
        public List<int> UseFlowCells { get; set; }

        /// <summary>
        /// IsGxPLocked property for FlowCells, this will be set to true when the user fixes the flowcell settings when loaded from a control run
        /// <see cref="Method.IsGxPLockedFlowCells"/>
        /// </summary>
        [DataMember]
        public bool IsGxPLockedFlowCells { get; set; }

        /// <summary>
        /// Running Buffer
        /// <see cref="Method.RunningBuffer"/>
        /// </summary>
        [DataMember]
        public string RunningBuffer { get; set; }

        /// <summary>
        /// IsGxPLocked property for Channels, this will be set to true when the user fixes the channel settings when loaded from a control run
        /// <see cref="Method.IsGxPLockedChannels"/>
        /// </summary>
        [DataMember]
        public bool IsGxPLockedChannels { get; set; }

        /// <summary>
        /// Data Collection Rate
        /// <see cref="Method.DataCollectionRate"/>
        /// </summary>
        [DataMember]
        public int DataCollectionRate { get; set; }

        /// <summary>
        /// ChannelSelections
        /// <see cref="Method.ChannelSelections"/>
        /// </summary>
        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; }

        /// <summary>
        /// Concentration unit of the method.
        /// </summary>
        [DataMember]
        public ConcentrationUnit ConcentrationUnit { get; set; }

        /// <summary>
        /// Positiong parameters from the time of the method creatring for generating later-on plate layout.
        /// </summary>
        [DataMember]
        public PositioningSettings PositioningSettings { get; set; }

        /// <summary>
        /// Cyclerunlist ui settings like sorting
        /// </summary>
        [DataMember]
        public CycleRunListSettings CycleRunListSettings
        {
            // The getter never returns null. It creates an empty settings object on first access,
            // so callers need no null check.
            get
            {
                // Serializing the method also reads this getter, so a saved method always contains
                // a settings object, even one that was never set.
                if (_cycleRunListSettings == null)
                    _cycleRunListSettings = new CycleRunListSettings();
                return _cycleRunListSettings;
            }
            set
            {
                // Assigning null is allowed. The next get then replaces it with a new empty
                // instance.
                _cycleRunListSettings = value;
            }
        }

        /// <summary>
        /// Custom Solution Configuration
        /// </summary>
        [DataMember]
        public PositioningVial CustomReagentFlaskContent { get; set; }

        /// <summary>
        /// Solutions with qualitative control type
        /// </summary>
        [DataMember]
        public List<ControlTypeSolution> ControlTypeSolutions { get; set; }

        /// <summary>
        /// Positive controls
        /// </summary>
        [DataMember]
        public List<string> PositiveControls { get; set; }

        /// <summary>
        /// Negative controls
        /// </summary>
        [DataMember]
        public List<string> NegativeControls { get; set; }

        /// <summary>
        /// Blank controls
        /// </summary>
        [DataMember]
        public List<string> BlankControls { get; set; }

        /// <summary>
        /// Sort order of the positions.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ListSortDirection PositionSortOrder
        {
            // The value read from a file is Descending unless the file stores a PositionSortOrder
            // of its own; see OnDeserializing.
            get
            {
                return _positionSortOrder;
            }

            // Deserialization writes through this setter, which overrides the default set in
            // OnDeserializing.
            set
            {
                _positionSortOrder = value;
            }
        }

        /// <summary>
        /// Settings of the vairables shown in the plate layout.
        /// </summary>
        [DataMember]
        public PlateLayoutVariableSettings PlateLayoutVariableSettings { get; set; }

        /// <summary>
        /// The volume total plate sort order
        /// </summary>
        [DataMember]
        public TotalVolumeGridSortOrder TotalVolumeGridSortOrder { get; set; }

        /// <summary>
        /// A list of concentation unit setting for each command type. This settings takes higher priority than the <see cref="Method.ConcentrationUnit"/>.
        /// </summary>
        [DataMember]
        public List<ConcentrationUnitSetting> ConcentrationUnitSettings { get; set; }

        #endregion

        /// <summary>
        /// DataContract deserialization skips constructors and field initializers. This callback
        /// runs before any member is read, so it is the only place to set a default for a member
        /// the file may not contain.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext c)
        {
            // PositionSortOrder is marked IsRequired = false, so a file without it keeps
            // Descending. Without this line such a file would get the enum's zero value,
            // Ascending. A file that does store the member overwrites this value when it is read.
            PositionSortOrder = ListSortDirection.Descending;
        }

    }
}
