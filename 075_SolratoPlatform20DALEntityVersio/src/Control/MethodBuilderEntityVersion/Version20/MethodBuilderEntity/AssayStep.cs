namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization;

    /// <summary>
    /// Assay step
    /// </summary>
    [DataContract]
    [KnownType(typeof(AssayStepImmobilization))]
    [KnownType(typeof(AssayStepTemperatures))]
    public class AssayStep
    {
        /// <summary>
        /// Gets or sets the name of the command.
        /// </summary>
        /// <value>The name of the command.</value>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Backing field for NameIdentifier; the accessors below add no logic.
        /// </summary>
        private int _nameIdentifier;
        /// <summary>
        /// Gets or sets the name identifier.
        /// </summary>
        /// <value>The name identifier.</value>
        [DataMember]
        public int NameIdentifier
        {
            get
            {
                return _nameIdentifier;
            }
            set
            {
                _nameIdentifier = value;
            }
        }
        /// <summary>
        /// Backing field for AssayStepType; serialized under the wire name "Type", so the property
        /// name can change but that Name cannot without breaking stored files.
        /// </summary>
        private AssayStepType _assayStepType;
        /// <summary>
        /// Gets or sets the type of the assay step.
        /// </summary>
        /// <value>The type of the assay step.</value>
        [DataMember(Name="Type")]
        public AssayStepType AssayStepType
        {
            get
            {
                return _assayStepType;
            }
            set
            {
                _assayStepType = value;
            }
        }

        /// <summary>
        /// Gets or sets the cycle runs.
        /// </summary>
        /// <value>The cycle runs.</value>
        [DataMember(Name = "CycleRunList")]
        public AssayStepCycleRunCollection CycleRunCollection { get; set; }

        /// <summary>
        /// Gets or sets the cycle runs.
        /// </summary>
        /// <value>The total cycle runs.</value>
        [DataMember(Name = "TotalCycleRunList")]
        public AssayStepCycleRunCollection TotalCycleRunCollection { get; set; }

        /// <summary>
        /// Gets or sets the cycle template.
        /// </summary>
        /// <value>The cycle template.</value>
        [DataMember(Name = "Cycle")]
        public CycleTemplate CycleTemplate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is GxP locked.
        /// </summary>
        /// <value><c>true</c> if this instance is GxP locked; otherwise, <c>false</c>.</value>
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
        /// <value><c>true</c> if this instance is first; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool First { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is last.
        /// </summary>
        /// <value><c>true</c> if this instance is last; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool Last { get; set; }

        /// <summary>
        /// Gets or sets the every.
        /// </summary>
        /// <value>The every.</value>
        [DataMember]
        public int Every { get; set; }

        /// <summary>
        /// Gets or sets the distribute.
        /// </summary>
        /// <value>The distribute.</value>
        [DataMember]
        public int Distribute { get; set; }

        /// <summary>
        /// Gets or sets the recurrence type.
        /// </summary>
        /// <value>The recurrence type.</value>
        [DataMember]
        public RecurrenceType RecurrenceType { get; set; }

        /// <summary>
        /// Gets or sets the channel selections.
        /// </summary>
        /// <value>The channel selections.</value>
        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; }
    }

    /// <summary>
    /// Assay Step Temperatures
    /// </summary>
    [DataContract]
    public class AssayStepTemperatures : AssayStep
    {
        /// <summary>
        /// Gets or sets the sample compartment temperature.
        /// </summary>
        /// <value>The sample compartment temperature.</value>
        [DataMember]
        public int? SampleCompartmentTemperature { get; set; }

        /// <summary>
        /// Gets or sets the flow cell temperature.
        /// </summary>
        /// <value>The flow cell temperature.</value>
        [DataMember]
        public int? FlowCellTemperature { get; set; }
    }

    /// <summary>
    /// Assay step cycle instance collection.
    /// </summary>
    [DataContract(Name = "AssayStepCycleRunList")]
    public sealed class AssayStepCycleRunCollection : IEnumerable<CycleInstance>
    {
        /// <summary>
        /// Gets or sets the cycle instance list.
        /// </summary>
        /// <value>The cycle instance list.</value>
        [DataMember]
        public List<CycleInstance> CycleInstanceList { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="AssayStepCycleRunCollection" /> class.
        /// </summary>
        public AssayStepCycleRunCollection()
        {
            // Starts with an empty list so enumerating a newly constructed collection does not
            // throw; a deserialized instance may bypass this constructor, and a missing list then
            // stays null.
            CycleInstanceList = new List<CycleInstance>();
        }
        #region IEnumerable<CycleInstance> Members

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.
        /// </returns>
        IEnumerator<CycleInstance> IEnumerable<CycleInstance>.GetEnumerator()
        {
            // Explicit implementation: callers must go through IEnumerable<CycleInstance>;
            // enumeration throws if the list was left null.
            return CycleInstanceList.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return CycleInstanceList.GetEnumerator();
        }

        #endregion
    }

    /// <summary>
    /// Assay Step Collection
    /// </summary>
    [DataContract(Name = "AssayStepList")]
    [Serializable]
    public class AssayStepCollection : IEnumerable<AssayStep>
    {
        /// <summary>
        /// Gets or sets the step list.
        /// </summary>
        /// <value>The step list.</value>
        [DataMember]
        public List<AssayStep> StepList { get; set; }

        public AssayStepCollection()
        {
            StepList = new List<AssayStep>();
        }

        /// <summary>
        /// Gets or sets the <see cref="AssayStep"/> at the specified index.
        /// </summary>
        /// <value></value>
        public AssayStep this[int index]
        {
            // Throws ArgumentOutOfRangeException for an index outside 0..Count-1, and
            // NullReferenceException if StepList is null, as after reading data without it.
            get { return StepList[index]; }
            set { StepList[index] = value; }
        }

        #region IEnumerable<AssayStep> Members

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<AssayStep> GetEnumerator()
        {
            // Throws if StepList is null, as after reading data without it.
            return StepList.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get
            {
                // LINQ Count() on a List uses its Count property; it throws on a null StepList
                // just like the indexer.
                return StepList.Count();
            }
        }
    }
}
