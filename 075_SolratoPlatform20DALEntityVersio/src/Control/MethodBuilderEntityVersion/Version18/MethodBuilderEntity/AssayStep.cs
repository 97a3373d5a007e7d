namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity
{
    using Immobilization;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// The assay step.
    /// </summary>
    [DataContract]
    [KnownType(typeof(AssayStepImmobilization))]
    [KnownType(typeof(AssayStepTemperatures))]
    public class AssayStep
    {
        #region Fields

        /// <summary>
        /// Backing fields let the properties be serialized by name while being read and written
        /// through them.
        /// </summary>
        private int _nameIdentifier;

        private AssayStepType _assayStepType;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the name identifier.
        /// </summary>
        /// <value>The name identifier.</value>
        [DataMember]
        public int NameIdentifier
        {
            get
            {
                return this._nameIdentifier;
            }

            set
            {
                this._nameIdentifier = value;
            }
        }

        /// <summary>
        /// Gets or sets the step type.
        /// </summary>
        /// <value>The step type.</value>
        [DataMember(Name = "Type")]
        public AssayStepType AssayStepType
        {
            get
            {
                return this._assayStepType;
            }

            set
            {
                this._assayStepType = value;
            }
        }

        /// <summary>
        /// The instances (cycle runs) within the assay step.
        /// </summary>
        [DataMember(Name = "CycleRunList")]
        public AssayStepCycleRunCollection CycleRunCollection { get; set; }

        /// <summary>
        /// The accumulated instances (cycle runs) within the assay step.
        /// </summary>
        [DataMember(Name = "TotalCycleRunList")]
        public AssayStepCycleRunCollection TotalCycleRunCollection { get; set; }

        /// <summary>
        /// Gets or sets the cycle template.
        /// </summary>
        /// <value>The cycle template.</value>
        [DataMember(Name = "Cycle")]
        public CycleTemplate CycleTemplate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether GxP is locked.
        /// </summary>
        /// <value>
        /// <c>true</c> if GxP is locked; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "IsGxPLocked")]
        public bool IsGxPLocked { get; set; }

        /// <summary>
        /// Gets or sets the child steps.
        /// </summary>
        /// <value>The child steps.</value>
        [DataMember]
        public AssayStepCollection ChildSteps { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is first.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is first; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool First { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is last.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is last; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool Last { get; set; }

        /// <summary>
        /// Gets or sets the periodicity (recurrence).
        /// </summary>
        /// <value>The periodicity (recurrence).</value>
        [DataMember]
        public int Every { get; set; }

        /// <summary>
        /// Gets or sets the distribution.
        /// </summary>
        /// <value>The distribution.</value>
        [DataMember]
        public int Distribute { get; set; }

        /// <summary>
        /// Gets or sets the type of the recurrence.
        /// </summary>
        /// <value>The type of the recurrence.</value>
        [DataMember]
        public RecurrenceType RecurrenceType { get; set; }

        /// <summary>
        /// Gets or sets the channel selections.
        /// </summary>
        /// <value>The channel selections.</value>
        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; }

        #endregion
    }
}
