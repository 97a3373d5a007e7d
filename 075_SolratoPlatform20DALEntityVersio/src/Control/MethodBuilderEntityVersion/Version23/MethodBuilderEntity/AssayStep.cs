/*
 * Defines the stored shape of an assay step tree for format version 23. Each AssayStep carries its
 * cycle template, two cycle-run collections, recurrence settings, channel selections and an
 * AssayStepCollection of child steps, so steps can nest to any depth. Both collection classes wrap
 * a List, and that List is their only data member. AssayStepTemperatures adds two optional
 * temperatures to a step. Several properties are written under names other than their C# names, so
 * those serialized names must stay fixed for stored data to load.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity
{
    #region AssayStep

    /// <summary>
    /// The known types let a step held in a member typed AssayStep, such as an entry of ChildSteps,
    /// be read back as the immobilization or temperature subclass. A subclass not listed here
    /// cannot be deserialized in that position.
    /// </summary>
    [DataContract]
    [KnownType(typeof(MethodBuilderEntity.Immobilization.AssayStepImmobilization))]
    [KnownType(typeof(AssayStepTemperatures))]
    public class AssayStep
    {
        private Int32 _nameIdentifier = 0;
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
        /// Stored as Type, not AssayStepType. Renaming the property is harmless, but changing the
        /// Name stops existing data from matching.
        /// </summary>
        [DataMember(Name = "Type")]
        public AssayStepType AssayStepType
        {
            get { return _assayStepType; }
            set { _assayStepType = value; }
        }
        [DataMember(Name="CycleRunList")]
        public AssayStepCycleRunCollection CycleRunCollection { get; set; }
        [DataMember(Name = "TotalCycleRunList")]
        public AssayStepCycleRunCollection TotalCycleRunCollection { get; set; }

        [DataMember(Name = "Cycle")]
        public CycleTemplate CycleTemplate { get; set; }

        [DataMember(Name= "IsGxPLocked")]
        public bool IsGxPLocked { get; set; }

        /// <summary>
        /// Each child is itself an AssayStep, which makes the structure a recursive tree. This is
        /// null when the stored step has no child element, because deserialization skips the
        /// AssayStepCollection constructor.
        /// </summary>
        [DataMember()]
        public AssayStepCollection ChildSteps { get; set; }

        [DataMember()]
        public bool First { get; set; }

        [DataMember()]
        public bool Last { get; set; }

        [DataMember()]
        public int Every { get; set; }

        [DataMember()]
        public int Distribute { get; set; }

        [DataMember()]
        public RecurrenceType RecurrenceType { get; set; }

        [DataMember()]
        public List<ChannelSelection> ChannelSelections { get; set; }
    }
    #endregion // AssayStep

    #region AssayStepCycleRunCollection

    [DataContract(Name = "AssayStepCycleRunList")]
    public sealed class AssayStepCycleRunCollection : IEnumerable<CycleInstance>
    {
        /// <summary>
        /// This runs only for objects created in code, because DataContractSerializer does not call
        /// it. After reading data without CycleInstanceList, the list is null and enumerating this
        /// collection throws.
        /// </summary>
        public AssayStepCycleRunCollection()
        {
            CycleInstanceList = new List<CycleInstance>();
        }

        [DataMember()]
        public List<CycleInstance> CycleInstanceList { get; set; }

        #region IEnumerable<CycleInstance> Members

        /// <summary>
        /// Both enumerators return the same list enumerator, so foreach and LINQ see
        /// CycleInstanceList in its stored order. The class has no public GetEnumerator, so
        /// enumeration goes through the interface.
        /// </summary>
        IEnumerator<CycleInstance> IEnumerable<CycleInstance>.GetEnumerator()
        {
            return CycleInstanceList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return CycleInstanceList.GetEnumerator();
        }

        #endregion
    }

    #endregion // AssayStepCycleRunCollection

    #region AssayStepCollection

    /// <summary>
    /// Thin wrapper over StepList. The indexer, enumeration and Count all throw while StepList is
    /// null, which is the case for files without the element.
    /// </summary>
    [DataContract(Name = "AssayStepList")]
    public class AssayStepCollection : IEnumerable<AssayStep>
    {
        [DataMember()]
        public List<AssayStep> StepList { get; set; }

        public AssayStepCollection()
        {
            StepList = new List<AssayStep>();
        }

        /// <summary>
        /// The index goes straight to the list, so any value outside 0 to Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public AssayStep this[int index]
        {
            get { return StepList[index]; }
            set { StepList[index] = value; }
        }

        public IEnumerator<AssayStep> GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        #endregion

        public int Count
        {
            get { return StepList.Count; }
        }
    }
    #endregion // AssayStepCollection

    #region AssayStepTemperatures

    /// <summary>
    /// This Assay step predefine the two temperature values, which can be applied to a Sequence
    /// </summary>
    [DataContract]
    public class AssayStepTemperatures : AssayStep
    {
        [DataMember()]
        public Nullable<Int32> SampleCompartmentTemperature { get; set; }

        [DataMember()]
        public Nullable<Int32> FlowCellTemperature { get; set; }
    }

    #endregion // AssayStepTemperatures
}
