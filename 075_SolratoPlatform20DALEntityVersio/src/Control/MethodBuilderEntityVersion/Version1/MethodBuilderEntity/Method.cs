using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity
{
    /// <summary>
    /// The 'Method' method entity.
    /// </summary>
    [DataContract]
	[KnownType(typeof(EmptyPositioningVial))]
    public class Method
    {
        /// <summary>
        /// Backing field for the lazily created settings; it stays null until the getter is first
        /// read or a value is assigned.
        /// </summary>
        private CycleRunListSettings _cycleRunListSettings;
        /// <summary>
        /// Backing field for the sort order. Data contract deserialization does not run
        /// constructors or field initializers, so its value on load is set in OnDeserializing
        /// instead.
        /// </summary>
        private ListSortDirection _positionSortOrder;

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
        /// Gets or sets tray temperature is fixed.
        /// </summary>
        /// <value>
        /// <c>true</c> if tray temperature is fixed; otherwise, <c>false</c>.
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
        /// Gets or sets the cycle run list settings.
        /// </summary>
        /// <value>
        /// The cycle run list settings.
        /// </value>
        [DataMember]
        public CycleRunListSettings CycleRunListSettings
        {
            // Reading this property never yields null. The first read creates empty settings and
            // stores them, so older files with no settings element still give callers an object.
            // Assigning null only lasts until the next read.
            get { return _cycleRunListSettings ?? (_cycleRunListSettings = new CycleRunListSettings()); }
            set { _cycleRunListSettings = value; }
        }

        /// <summary>
        /// Gets or sets the custom reagent flask content.
        /// </summary>
        /// <value>
        /// The custom reagent flask content.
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
        /// Gets or sets the position sort order. Used only in Method Builder where it is added as <see cref="ListSortDirection.Descending"/>.
        /// </summary>
        /// <value>
        /// <see cref="ListSortDirection"/>.
        /// </value>
        [DataMember(IsRequired = false)]
        public ListSortDirection PositionSortOrder
        {
            // The getter and setter just pass the value through; the default comes from
            // OnDeserializing, not from here.
            get { return _positionSortOrder; }
            set { _positionSortOrder = value; }
        }

        /// <summary>
        /// This runs before any member is read from the stream. Because PositionSortOrder is
        /// optional, a file that omits it keeps Descending rather than the enum default. A file
        /// that contains the member overwrites this value afterwards.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext c)
        {
            // If this line is removed, older files that lack the member load as Ascending, the
            // default enum value.
            PositionSortOrder = ListSortDirection.Descending;
        }
    }
}
