using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity
{
    /// <summary>
    /// Represents a Method.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EmptyPositioningVial))]
    public class Method
    {
        /// <summary>
        /// Gets or sets the assay steps.
        /// </summary>
        /// <value>
        /// The assay steps.
        /// </value>
        [DataMember]
        public AssayStepCollection AssaySteps { get; set; }
        
        /// <summary>
        /// Gets or sets the running buffer.
        /// </summary>
        /// <value>
        /// The running buffer.
        /// </value>
        [DataMember]
        public string RunningBuffer { get; set; }

        /// <summary>
        /// Gets or sets the data collection rate.
        /// </summary>
        /// <value>
        /// The data collection rate.
        /// </value>
        [DataMember]
        public int DataCollectionRate { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether [tray temperature fixed].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [tray temperature fixed]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool TrayTemperatureFixed { get; set; }

        /// <summary>
        /// Gets or sets the tray temperature.
        /// </summary>
        /// <value>
        /// The tray temperature.
        /// </value>
        [DataMember]
        public int TrayTemperature { get; set; }

        /// <summary>
        /// Gets or sets the channel selections.
        /// </summary>
        /// <value>
        /// The channel selections.
        /// </value>
        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; }

        /// <summary>
        /// Gets or sets the concentration unit.
        /// </summary>
        /// <value>
        /// The concentration unit.
        /// </value>
        [DataMember]
        public ConcentrationUnitType ConcentrationUnit { get; set; }

        /// <summary>
        /// Gets or sets the positioning settings.
        /// </summary>
        /// <value>
        /// The positioning settings.
        /// </value>
        [DataMember]
        public PositioningSettings PositioningSettings { get; set; }

        /// <summary>
        /// The backing field stays null until the getter first runs.
        /// </summary>
        private CycleRunListSettings _cycleRunListSettings;
        /// <summary>
        /// Gets or sets the cycle run list settings.
        /// </summary>
        [DataMember]
        public CycleRunListSettings CycleRunListSettings
        {
            // The getter never returns null; it creates default settings the first time it is
            // read.
            get
            {
                // A missing or null value in the saved data still yields an empty settings object
                // on first read. Example: an old file with no settings element gives a new
                // CycleRunListSettings whose ShownColumns is null.
                return _cycleRunListSettings ?? (_cycleRunListSettings = new CycleRunListSettings());
            }
            set
            {
                _cycleRunListSettings = value;
            }
        }

        /// <summary>
        /// Gets or sets the content of the custom reagent.
        /// </summary>
        /// <value>
        /// The content of the custom reagent flask.
        /// </value>
        [DataMember]
        public PositioningVial CustomReagentFlaskContent { get; set; }

        /// <summary>
        /// Gets or sets the positive controls.
        /// </summary>
        /// <value>
        /// The positive controls.
        /// </value>
        [DataMember]
        public List<string> PositiveControls { get; set; }

        /// <summary>
        /// Gets or sets the negative controls.
        /// </summary>
        /// <value>
        /// The negative controls.
        /// </value>
        [DataMember]
        public List<string> NegativeControls { get; set; }

        /// <summary>
        /// Gets or sets the blank controls.
        /// </summary>
        /// <value>
        /// The blank controls.
        /// </value>
        [DataMember]
        public List<string> BlankControls { get; set; }


        /// <summary>
        /// The default value is Ascending until deserialization sets it.
        /// </summary>
        private ListSortDirection _positionSortOrder;

        /// <summary>
        /// Gets or sets the position sort order.
        /// </summary>
        /// <value>
        /// The position sort order.
        /// </value>
        [DataMember(IsRequired = false)]
        public ListSortDirection PositionSortOrder
        {
            // Plain pass-through; the default comes from the deserializing hook below.
            get
            {
                return _positionSortOrder;
            }
            set
            {
                _positionSortOrder = value;
            }
        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so this hook runs before any members
        /// are read. Because PositionSortOrder is not required, a file that lacks it keeps
        /// Descending, while a file that has it overwrites the value.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext c)
        {
            // Removing this line would make files without the member load as Ascending, because
            // that is the enum's zero value.
            PositionSortOrder = ListSortDirection.Descending;
        }
    }
}
