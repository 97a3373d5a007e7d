#region using

using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Runtime.Serialization;

using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization;

#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity
{
    /// <summary>
    /// The tuned AssayStep object inside our logical domain.
    /// </summary>
    [DataContract]
    [KnownType(typeof(AssayStepImmobilization))]
    [KnownType(typeof (AssayStepTemperatures))]
    public class AssayStep
    {
        #region Current Member

        #region Name

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        /// <remarks>This member was initially generated from a UML model element.</remarks>
        [DataMember]
        public string Name { get; set; }

        #endregion

        #region NameIdentifier

        /// <summary>
        /// Backing field kept explicit; with DataMember on the property, only the property name
        /// decides the serialized element, so this field can be renamed freely.
        /// </summary>
        private int _nameIdentifier;

        /// <summary>
        /// Gets or sets the name identifier.
        /// </summary>
        /// <value>The name identifier.</value>
        /// <remarks>This member was initially generated from a UML model element.</remarks>
        [DataMember]
        public int NameIdentifier
        {
            get { return _nameIdentifier; }
            set { _nameIdentifier = value; }
        }

        #endregion

        #region Type

        /// <summary>
        /// The property is serialized under the name "Type", not AssayStepType, so renaming the
        /// property keeps old files readable, while changing the DataMember name breaks them.
        /// </summary>
        private AssayStepType _assayStepType;
        /// <summary>
        /// Gets or sets the (AssayStepType) type.
        /// </summary>
        /// <remarks>This member was initially generated from a UML model element.</remarks>
        [DataMember(Name = "Type")]
        public AssayStepType AssayStepType
        {
            get { return _assayStepType; }
            set { _assayStepType = value; }
        }

        #endregion

        #region Specific CycleRunList

        /// <summary>
        /// The runs of the AssayEntity.
        /// </summary>
        /// <remarks>CAUTION: This member can also be null.</remarks>
        /// <remarks>This member was initially generated from a UML model element.</remarks>
        [DataMember(Name = "CycleRunList")]
        public AssayStepCycleRunCollection CycleRunCollection { get; set; }

        #endregion

        #region Total CycleRunList

        /// <summary>
        /// The runs of the AssayEntity.
        /// </summary>
        /// <remarks>CAUTION: This member can also be null.</remarks>
        /// <remarks>This member was initially generated from a UML model element.</remarks>
        [DataMember(Name = "TotalCycleRunList")]
        public AssayStepCycleRunCollection TotalCycleRunCollection { get; set; }

        #endregion

        #region CycleTemplate

        /// <summary>
        /// Gets or sets the cycle template (can be null).
        /// </summary>
        /// <value>The cycle template.</value>
        /// <remarks>This member was initially generated from a UML model element.</remarks>
        [DataMember(Name = "Cycle")]
        public CycleTemplate CycleTemplate { get; set; }

        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether this instance is gx P locked.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is gx P locked; otherwise, <c>false</c>.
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
        /// Gets or sets the every value.
        /// </summary>
        /// <value>The every.</value>
        [DataMember]
        public int Every { get; set; }

        /// <summary>
        /// Gets or sets the distribution value.
        /// </summary>
        /// <value>The distribute value.</value>
        [DataMember]
        public int Distribute { get; set; }

        /// <summary>
        /// Gets or sets the type of the recurrence.
        /// </summary>
        /// <value>The type of the recurrence.</value>
        [DataMember]
        public RecurrenceType RecurrenceType { get; set; }

        /// <summary>
        /// Gets or sets channel selections.
        /// </summary>
        /// <value>The Channel selection.</value>
        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; }

        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="AssayStep"/> class.
        /// </summary>
        /// <remarks>This member was initially generated from a UML model element.</remarks>
        public AssayStep()
        {
        }

        #endregion
    }

    #region AssayStepCycleRunCollection

    /// <summary>
    /// The uncollected lists of cycle instance objects.
    /// </summary>
    /// <remarks>Used to eliminate name ambiguities for a new-Type-Assignment in the ParameterProxy class of the webservice interface</remarks>
    [DataContract(Name = "AssayStepCycleRunList")]
    public sealed class AssayStepCycleRunCollection : IEnumerable<CycleInstance>
    {
        #region Props

        /// <summary>
        /// The values of Runs
        /// </summary>
        /// <value>The values of Runs.</value>
        [DataMember]
        public List<CycleInstance> CycleInstanceList { get; set; }

        #endregion

        #region IEnumerable<CycleInstance> Members

        /// <summary>
        /// Implements GetEnumerator.
        /// </summary>
        /// <returns></returns>
        IEnumerator<CycleInstance> IEnumerable<CycleInstance>.GetEnumerator()
        {
            // Enumerates the list directly, so a CycleInstanceList set to null after construction
            // makes enumeration throw NullReferenceException rather than yield nothing.
            return CycleInstanceList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Implements GetEnumerator.
        /// </summary>
        /// <returns></returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Both enumerator forms share the same list, so generic and non-generic iteration
            // always see the same items in the same order.
            return CycleInstanceList.GetEnumerator();
        }

        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="AssayStepCycleRunCollection"/> class.
        /// </summary>
        public AssayStepCycleRunCollection()
        {
            // The list is created here so a new collection enumerates as empty. The data contract
            // serializer does not run constructors, so a collection read from a file whose list
            // element is absent still ends up with a null list.
            CycleInstanceList = new List<CycleInstance>();
        }

        #endregion
    }

    #endregion

    #region AssayStepCollection

    /// <summary>
    /// The new cycle collection class for assay step.
    /// </summary>
    /// <remarks>Used to eliminate name ambiguities for a new-Type-Assignment in the ParameterProxy class of the webservice interface.</remarks>
    [DataContract(Name = "AssayStepList")]
    public class AssayStepCollection : IEnumerable<AssayStep>
    {
        #region Base collection

        /// <summary>
        /// Gets or sets the list of steps.
        /// </summary>
        /// <value>The step list.</value>
        [DataMember]
        public List<AssayStep> StepList { get; set; }

        #endregion

        #region Indexer

        /// <summary>
        /// Gets or sets the step at the specified index.
        /// </summary>
        /// <value></value>
        public AssayStep this[int index]
        {
            // No bounds or null check here: an index outside 0..Count-1 throws
            // ArgumentOutOfRangeException, and a null StepList throws NullReferenceException.
            get { return StepList[index]; }
            // Replaces the step at an existing index only; the list never grows through this
            // setter.
            set { StepList[index] = value; }
        }

        #endregion

        #region IEnumerable<AssayStep> Members

        /// <summary>
        /// Returns the Enumerator for the IEnumerable interface
        /// </summary>
        /// <returns></returns>
        public IEnumerator<AssayStep> GetEnumerator()
        {
            // The constructor creates StepList, so a collection built in code enumerates as empty;
            // a deserialized collection has a list only when its list element is present.
            return StepList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Returns the Enumerator for the IEnumerable interface
        /// </summary>
        /// <returns></returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Returns the same enumerator as the generic form, so foreach over either interface
            // sees the same steps.
            return StepList.GetEnumerator();
        }

        #endregion

        

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        /// <remarks>This member was initially generated from a UML model element.</remarks>
        public int Count
        {
            // Throws NullReferenceException instead of returning 0 while StepList is null.
            get { return StepList.Count; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssayStepCollection"/> class.
        /// </summary>
        /// <remarks>This member was initially generated from a UML model element.</remarks>
        public AssayStepCollection()
        {
            StepList = new List<AssayStep>();
        }
    }

    #endregion

    #region AssayStepTemperatures

    /// <summary>
    /// Subtype carrying the temperatures of a step. It must stay in the KnownType list of
    /// AssayStep; without that, steps of this type inside ChildSteps or a step list cannot be
    /// deserialized.
    /// </summary>
    [DataContract]
    public class AssayStepTemperatures : AssayStep
    {
        /// <summary>
        /// Nullable so a file that omits the temperature reads as null rather than 0, which keeps
        /// "not set" apart from a real setting of zero degrees.
        /// </summary>
        [DataMember]
        public int? SampleCompartmentTemperature { get; set; }

        /// <summary>
        /// Nullable for the same reason as the sample compartment temperature: null means no value
        /// was stored.
        /// </summary>
        [DataMember]
        public int? FlowCellTemperature { get; set; }
    }

    #endregion
}
