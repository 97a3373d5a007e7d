using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.CycleRunList;
    using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity;

    /// <summary>
    /// This is the entity for defining a method to be run on an instrument.
    /// Part 1 of consists of a list of actions, e.g. injection, wash, etc.
    /// Part 2 is instructions for positioning of solutions, e.g. regeneration solution positioning.
    /// This entity supports the method builder.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EmptyPositioningVial))]
    public class Method
    {
        /// <summary>
        /// Backing field for the <see cref="CycleRunListSettings"/>
        /// </summary>
        private CycleRunListSettings _cycleRunListSettings;

        /// <summary>
        /// Backing field for the <see cref="PositionSortOrder"/>
        /// </summary>
        private System.ComponentModel.ListSortDirection _positionSortOrder;

        /// <summary>
        /// Gets or sets the assay steps in use.
        /// Each list item consists of a list of command cycle data,
        /// where each item in this list corresponds to one command for this screen.
        /// </summary>
        /// <value>The assay steps.</value>
        [DataMember]
        public AssayStepCollection AssaySteps { get; set; }

        /// <summary>
        /// Gets or sets the running buffer.
        /// </summary>
        /// <value>The running buffer.</value>
        [DataMember]
        public string RunningBuffer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether some field for channel use
        /// should be locked since this method has been denoted for use in 
        /// GxP facilities.
        /// </summary>
        /// <value>
        ///   <c>true</c> if method is to be used in GxP facility; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsGxPLockedChannels { get; set; }

        /// <summary>Gets or sets the data collection rate.</summary>
        /// <value>The data collection rate.</value>
        [DataMember]
        public int DataCollectionRate { get; set; }

        /// <summary>Gets or sets a value indicating whether the tray temperature is fixed.</summary>
        /// <value>true if tray temperature is fixed, false if not.</value>
        [DataMember]
        public bool TrayTemperatureFixed { get; set; }

        /// <summary>
        /// Gets or sets the tray temperature.
        /// </summary>
        /// <value>The tray temperature.</value>
        [DataMember]
        public int TrayTemperature { get; set; }

        /// <summary>Gets or sets the channel selections.</summary>
        /// <value>The channel selections.</value>
        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; }

        /// <summary>Gets or sets the concentration unit "M/nM/µM/mM/% HVol.". </summary>
        /// <value>The concentration unit.</value>
        [DataMember]
        public ConcentrationUnitType ConcentrationUnit { get; set; }

        /// <summary>Gets or sets the positioning settings.</summary>
        /// <value>The positioning settings.</value>
        [DataMember]
        public PositioningSettings PositioningSettings { get; set; }

        /// <summary>Gets or sets the cycle run list settings. </summary>
        /// <value>The cycle run list settings.</value>
        [DataMember]
        public CycleRunListSettings CycleRunListSettings
        {
            // The serializer creates this object without running a constructor or field
            // initializers, so the field is null after reading a file that lacks this member.
            // Creating the settings on first read means callers never get null. Assigning null is
            // allowed, but the next read replaces it with a fresh, empty instance, so any settings
            // held before are gone.
            get { return _cycleRunListSettings ?? (_cycleRunListSettings = new CycleRunListSettings()); }
            // Any value is stored unchanged, including null, because the getter is what supplies
            // the fallback.
            set { _cycleRunListSettings = value; }
        }

        /// <summary>Gets or sets a free reagent flask to use, where the content can be individual for each position.</summary>
        /// <value>The free reagent flask content.</value>
        [DataMember]
        public PositioningVial CustomReagentFlaskContent { get; set; }

        /// <summary>
        /// Gets or sets the control type solutions.
        /// </summary>
        /// <value>
        /// The control type solutions.
        /// </value>
        [DataMember]
        public List<ControlTypeSolution> ControlTypeSolutions { get; set; }

        /// <summary>
        /// Gets or sets the positive control solutions.
        /// </summary>
        /// <value>
        /// The positive controls.
        /// </value>
        [DataMember]
        public List<string> PositiveControls { get; set; }

        /// <summary>
        /// Gets or sets the negative control solutions.
        /// </summary>
        /// <value>
        /// The negative controls.
        /// </value>
        [DataMember]
        public List<string> NegativeControls { get; set; }

        /// <summary>
        /// Gets or sets the blank control solutions.
        /// </summary>
        /// <value>
        /// The blank controls.
        /// </value>
        [DataMember]
        public List<string> BlankControls { get; set; }

        /// <summary>
        /// Gets or sets the position sort order.
        /// </summary>
        /// <value>The position sort order.</value>
        [DataMember(IsRequired = false)]
        public ListSortDirection PositionSortOrder
        {
            // Older files may not contain this member, since it is not required. In that case the
            // value set in OnDeserializing remains, which is Descending. It is not the enum
            // default of Ascending that an uninitialized field would otherwise hold.
            get { return this._positionSortOrder; }
            // When the member is present in the file, the serializer calls this setter after
            // OnDeserializing has run, so the stored value overrides the Descending default.
            set { this._positionSortOrder = value; }
        }

        /// <summary>
        /// Called when the object is deserialized.
        /// </summary>
        /// <param name="c">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext c)
        {
            // Default value
            this.PositionSortOrder = ListSortDirection.Descending; 
        }
    }
}
