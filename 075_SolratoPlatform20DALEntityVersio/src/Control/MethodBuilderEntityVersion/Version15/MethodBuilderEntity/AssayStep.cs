/*
 * Defines the serializable shape of an assay step, its nested child steps and the two list
 * wrappers for cycle runs and steps. AssayStep is the root, and ChildSteps lets steps nest to any
 * depth. The KnownType attributes let the serializer rebuild AssayStepTemperatures and
 * AssayStepImmobilization objects wherever an AssayStep is declared. Each wrapper keeps its items
 * in a public List and passes enumeration on to that list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity
{
    /// <summary>
    /// Removing a KnownType entry stops the serializer from reading stored data that holds that
    /// derived step type where an AssayStep is expected.
    /// </summary>
    [DataContract]
    [KnownType(typeof (AssayStepTemperatures))]
    [KnownType(typeof (AssayStepImmobilization))]
    public class AssayStep
    {
        private int _nameIdentifier;
        private AssayStepType _assayStepType;

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int NameIdentifier
        {
            get { return _nameIdentifier; }
            set { _nameIdentifier = value; }
        }

        /// <summary>
        /// The stored member name is Type, not the property name, so the property can be renamed
        /// but the Name value must stay for existing data to map.
        /// </summary>
        [DataMember(Name = "Type")]
        public AssayStepType AssayStepType
        {
            get { return _assayStepType; }
            set { _assayStepType = value; }
        }

        [DataMember(Name = "CycleRunList")]
        public AssayStepCycleRunCollection CycleRunCollection { get; set; }

        [DataMember(Name="TotalCycleRunList")]
        public AssayStepCycleRunCollection TotalCycleRunCollection { get; set; }

        [DataMember(Name = "Cycle")]
        public CycleTemplate CycleTemplate { get; set; }

        [DataMember(Name="IsGxPLocked")]
        public bool IsGxPLocked { get; set; }

        /// <summary>
        /// Null on a new step, since nothing here creates the collection; code that walks nested
        /// steps must check for null.
        /// </summary>
        [DataMember]
        public AssayStepCollection ChildSteps { get; set; }

        [DataMember]
        public bool First { get; set; }

        [DataMember]
        public bool Last { get; set; }

        [DataMember]
        public int Every { get; set; }

        [DataMember]
        public int Distribute { get; set; }

        [DataMember]
        public RecurrenceType RecurrenceType { get; set; }

        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; }
    }

    [DataContract(Name = "AssayStepCycleRunList")]
    public sealed class AssayStepCycleRunCollection: IEnumerable<CycleInstance>
    {
        /// <summary>
        /// The constructor gives a new wrapper an empty list, so enumeration works at once; the
        /// private setter lets outside code change the list's contents but not replace the list.
        /// </summary>
        public AssayStepCycleRunCollection()
        {
            CycleInstanceList = new List<CycleInstance>();
        }

        [DataMember]
        public List<CycleInstance> CycleInstanceList { get; private set; }

        /// <summary>
        /// Both enumerators return the same list's enumerator, so items come out in list order.
        /// </summary>
        IEnumerator<CycleInstance> IEnumerable<CycleInstance>.GetEnumerator()
        {
            return CycleInstanceList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return CycleInstanceList.GetEnumerator();
        }
    }

    /// <summary>
    /// The constructor initialises StepList. Indexing, enumerating or Count throw when it is null.
    /// </summary>
    [DataContract(Name = "AssayStepList")]
    public class AssayStepCollection : IEnumerable<AssayStep>
    {
        [DataMember]
        public List<AssayStep> StepList { get; set; }

        public AssayStepCollection()
        {
            StepList = new List<AssayStep>();
        }

        public AssayStep this[int index]
        {
            get { return StepList[index]; }
            set { StepList[index] = value; }
        }

        public IEnumerator<AssayStep> GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        /// <summary>
        /// LINQ Count() on a List returns the list's own Count, so this does not walk the items.
        /// </summary>
        public int Count => StepList.Count();
    }

    [DataContract]
    public class AssayStepTemperatures : AssayStep
    {
        [DataMember]
        public int? SampleCompartmentTemperature { get; set; }

        [DataMember]
        public int? FlowCellTemperature { get; set; }
    }
}
