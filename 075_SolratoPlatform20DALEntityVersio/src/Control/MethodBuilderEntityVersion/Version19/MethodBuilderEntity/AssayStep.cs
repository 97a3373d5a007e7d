using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity
{
    /// <summary>
    /// One assay step of a method. Steps nest through ChildSteps, and the known types allow the
    /// derived step classes to be read back from a file.
    /// </summary>
    [DataContract]
    [KnownType(typeof(AssayStepImmobilization))]
    [KnownType(typeof(AssayStepTemperatures))]
    public class AssayStep
    {
        /// <summary>
        /// Backing fields for explicit properties that behave like auto-properties.
        /// </summary>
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
        /// Gets or sets the type of this assay step
        /// </summary>
        [DataMember(Name = "Type")]
        public AssayStepType AssayStepType
        {
            get { return _assayStepType; }
            set { _assayStepType = value; }
        }

        /// <summary>
        /// The contract name differs from the property name, so the name "CycleRunList" must stay
        /// as it is for older files.
        /// </summary>
        [DataMember(Name = "CycleRunList")]
        public AssayStepCycleRunCollection CycleRunCollection { get; set; }

        [DataMember(Name = "TotalCycleRunList")]
        public AssayStepCycleRunCollection TotalCycleRunCollection { get; set; }

        [DataMember(Name = "Cycle")]
        public CycleTemplate CycleTemplate { get; set; }

        /// <summary>
        /// Gets sets whether this assay step collection has been locked down for GxP
        /// In GxP mode this means the rule files cannot be altered in any way
        /// </summary>
        [DataMember(Name = "IsGxPLocked")]
        public bool IsGxPLocked { get; set; }

        /// <summary>
        /// Nested steps. The value is null when the file holds none, because nothing here creates a
        /// default.
        /// </summary>
        [DataMember]
        public AssayStepCollection ChildSteps { get; set;}

        /// <summary>
        /// Gets or sets whether this is the first step in the recurring structure
        /// </summary>
        [DataMember]
        public bool First { get; set; }

        /// <summary>
        /// Gets or sets whether this is the last step in the recurring structure
        /// </summary>
        [DataMember]
        public bool Last { get; set; }

        /// <summary>
        /// Gets or sets the parameter used for selection channels that a step should run on - E.x. every second channel
        /// </summary>
        [DataMember]
        public int Every { get; set; }

        /// <summary>
        /// Gets or sets how the distribution should numbered
        /// Ex Distribute=2 channels that belong together have the same number - ex channel 1 and 2, 3 and 4 etc belong together
        /// 
        /// Can only be used in conjuction with every
        /// </summary>
        [DataMember]
        public int Distribute { get; set; }


        /// <summary>
        /// Gets or sets the recurrence type of this step
        /// </summary>
        [DataMember]
        public RecurrenceType RecurrenceType { get; set; }

        /// <summary>
        /// Per-channel usage for this step. The value is null when the file holds none.
        /// </summary>
        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; }
    }

    /// <summary>
    /// Wrapper around the cycle list that keeps the element name "AssayStepCycleRunList".
    /// </summary>
    [DataContract(Name = "AssayStepCycleRunList")]
    public sealed class AssayStepCycleRunCollection : IEnumerable<CycleInstance>
    {
        public AssayStepCycleRunCollection() 
        {
            // The list starts empty for code-created instances. A deserialized instance skips this
            // constructor and takes the list from the file, or null if it is missing.
            CycleInstanceList = new List<CycleInstance>();
        }

        /// <summary>
        /// Gets the amount of cycles that has to get executed
        /// </summary>
        [DataMember]
        public List<CycleInstance> CycleInstanceList { get; set; }

        #region IEnumerable<CycleInstance> Members

        /// <summary>
        /// Implemented explicitly, so foreach works but GetEnumerator is not public on the class.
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

    /// <summary>
    /// Wrapper around the step list that keeps the element name "AssayStepList".
    /// </summary>
    [DataContract(Name = "AssayStepList")]
    public class AssayStepCollection: IEnumerable<AssayStep>
    {
        /// <summary>
        /// Like the cycle collection, this creates StepList in its constructor, so it is null only
        /// when read from a file without it. Both the indexer and Count then throw on null.
        /// </summary>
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

        #region IEnumerable<AssayStep> Members

        public IEnumerator<AssayStep> GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        #endregion

        public int Count
        {
            get
            {
                // Uses the LINQ Count extension, which returns the List count.
                return StepList.Count();
            }
        }
    }

    /// <summary>
    /// Last save steps must be of this class type due to accessor code in editor
    /// </summary>
    [DataContract]
    public class AssayStepTemperatures : AssayStep
    {
        [DataMember]
        public int? SampleCompartmentTemperature
        {
            get;
            set;
        }
    
        [DataMember]
        public int? FlowCellTemperature
        {
            get;
            set;
        }
    }
}
