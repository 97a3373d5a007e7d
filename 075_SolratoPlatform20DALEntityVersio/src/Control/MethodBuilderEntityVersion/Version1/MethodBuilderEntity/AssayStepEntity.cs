using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Immobilization;

#region Code Documentation Rules
// Code documentation is provided in source file CodeDocumentationRules.cs in Platform namespace
#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity
{
    /// <summary>
    /// Entity class for assay step.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ImmobilizationCycleTemplate))]
    [KnownType(typeof(CycleTemplate))]
    public class AssayStep
    {
        /// <summary>
        /// Name of assay step.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Backing field for NameIdentifier.
        /// </summary>
        private int _nameIdentifier;
        /// <summary>
        /// Gets or sets name identifier.
        /// </summary>
        [DataMember]
        public int NameIdentifier
        {
            get { return _nameIdentifier; }
            set { _nameIdentifier = value; }
        }

        /// <summary>
        /// Backing field for AssayStepType
        /// </summary>
        private AssayStepType _assayStepType;
        /// <summary>
        /// Gets or sets assay step type.
        /// </summary>
        [DataMember(Name = "Type")]
        public AssayStepType AssayStepType
        {
            // The value is stored under the contract name "Type", not the property name. Renaming
            // the property is harmless, but changing that name breaks reading saved methods.
            get { return _assayStepType; }
            set { _assayStepType = value; }
        }

        /// <summary>
        /// Gets or sets assay step cycle run collection.
        /// </summary>
        [DataMember(Name = "CycleRunList")]
        public AssayStepCycleRunCollection CycleRunCollection { get; set; }

        /// <summary>
        /// Gets or sets assay step total cycle run collection.
        /// </summary>
        [DataMember(Name = "TotalCycleRunList")]
        public AssayStepCycleRunCollection TotalCycleRunCollection { get; set; }

        /// <summary>
        /// Gets or sets cycle template.
        /// </summary>
        [DataMember(Name = "Cycle")]
        public CycleTemplate CycleTemplate { get; set; }

        /// <summary>
        /// Gets or sets assay step list.
        /// </summary>
        [DataMember]
        public AssayStepCollection ChildSteps { get; set; }

        /// <summary>
        /// Gets or sets first boolean as flag for recurrence.
        /// </summary>
        [DataMember]
        public bool First { get; set; }

        /// <summary>
        /// Gets or sets last boolean as flag for recurrence.
        /// </summary>
        [DataMember]
        public bool Last { get; set; }

        /// <summary>
        /// Gets or sets every as number for recurrence.
        /// </summary>
        [DataMember]
        public int Every { get; set; }

        /// <summary>
        /// Gets or sets distribute.
        /// </summary>
        [DataMember]
        public int Distribute { get; set; }

        /// <summary>
        /// Gets or sets recurrence type.
        /// </summary>
        [DataMember]
        public RecurrenceType RecurrenceType { get; set; }

        /// <summary>
        /// Gets or sets analysis temperature.
        /// </summary>
        [DataMember]
        public int AnalysisTemperature { get; set; }

        /// <summary>
        /// Gets or sets channel selections.
        /// </summary>
        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; }
    }

    /// <summary>
    /// Entity class for assay step cycle run collection.
    /// </summary>
    [DataContract(Name = "AssayStepCycleRunList")]
    public sealed class AssayStepCycleRunCollection : IEnumerable<CycleInstance>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AssayStepCycleRunCollection"/> class.
        /// </summary>
        public AssayStepCycleRunCollection()
        {
            // The data contract serializer does not run this constructor when reading, so a
            // deserialized instance gets its list only from the stored data and keeps null if the
            // element is absent. Callers reading old files should not assume a non-null list.
            CycleInstanceList = new List<CycleInstance>();
        }

        /// <summary>
        /// Gets the cycle instance collection.
        /// </summary>
        [DataMember]
        public List<CycleInstance> CycleInstanceList { get; private set; }

        #region IEnumerable
        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An IEnumerator object that can be used to iterate through the collection.</returns>
        IEnumerator<CycleInstance> IEnumerable<CycleInstance>.GetEnumerator()
        {
            // Both enumerators walk the same list. Adding or removing entries while enumerating
            // makes the next move throw InvalidOperationException. A null list throws here.
            return CycleInstanceList.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An IEnumerator object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // This is the non-generic path used by untyped callers. It must stay in step with the
            // generic enumerator so both see the same sequence.
            return CycleInstanceList.GetEnumerator();
        }
        #endregion // IEnumerable
    }

    /// <summary>
    /// Entity class for assay step list.
    /// </summary>
    [DataContract(Name = "AssayStepList")]
    [KnownType(typeof(AssayStepImmobilization))]
    public class AssayStepCollection : IEnumerable<AssayStep>
    {
        /// <summary>
        /// Gets or sets the list of AssayStep entities.
        /// </summary>
        [DataMember]
        public List<AssayStep> StepList { get; set; }

        public AssayStepCollection()
        {
            StepList = new List<AssayStep>();
        }

        /// <summary>
        /// Gets a assay step entity corresponding to the given index.
        /// </summary>
        /// <param name="index">Index of assay step being searched.</param>
        public AssayStep this[int index]
        {
            // There is no null guard or bounds check. A null StepList gives
            // NullReferenceException, and an index outside 0..Count-1 gives
            // ArgumentOutOfRangeException from the list.
            get { return StepList[index]; }
            // This replaces the entry in place, and null is accepted. Nothing here checks that the
            // new step's type appears among the contract's known types, so a mismatch surfaces
            // only when serializing.
            set { StepList[index] = value; }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An IEnumerator object that can be used to iterate through the collection.</returns>
        public IEnumerator<AssayStep> GetEnumerator()
        {
            // This is the public enumerator, so foreach over the collection yields StepList in
            // stored order, which is the serialized order.
            return StepList.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An IEnumerator object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        /// <summary>
        /// Gets the number of assay steps.
        /// </summary>
        public int Count
        {
            // Enumerable.Count on a List uses the list's own count without walking it. A null
            // StepList throws ArgumentNullException instead of returning zero.
            get { return StepList.Count(); }
        }
    }
}
