/*
 * Defines how an assay step is stored through data contracts, together with the two list wrappers
 * it uses. A step can nest further steps through ChildSteps and keeps its cycle runs and total
 * cycle runs as CycleInstance lists. Several members are stored under names that differ from their
 * property names, and those stored names must stay as given for existing data to load.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity
{
    /// <summary>
    /// Both subclasses must stay listed as known types, or a derived step held in an
    /// AssayStep-typed member can neither be written nor read back.
    /// </summary>
    [DataContract]
    [KnownType(typeof (AssayStepImmobilization))]
    [KnownType(typeof (AssayStepTemperatures))]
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
        /// Stored as Type. The property can be renamed, but changing the Name string breaks reading
        /// of existing data; the same holds for the renamed list and cycle members below.
        /// </summary>
        [DataMember(Name = "Type")]
        public AssayStepType AssayStepType
        {
            get { return _assayStepType; }
            set { _assayStepType = value; }
        }

        [DataMember(Name = "CycleRunList")]
        public AssayStepCycleRunCollection CycleRunCollection { get; set; }

        [DataMember(Name = "TotalCycleRunList")]
        public AssayStepCycleRunCollection TotalCycleRunCollection { get; set; }

        [DataMember(Name = "Cycle")]
        public CycleTemplate CycleTemplate { get; set; }
		
        [DataMember(Name = "IsGxPLocked")]
        public bool IsGxPLocked { get; set; }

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

    /// <summary>
    /// Both GetEnumerator methods are explicit, so foreach works through the interface while code
    /// reaches the list itself through CycleInstanceList.
    /// </summary>
    [DataContract(Name = "AssayStepCycleRunList")]
    public sealed class AssayStepCycleRunCollection : IEnumerable<CycleInstance>
    {
        /// <summary>
        /// Reading a data contract does not run this constructor, so a list read back without its
        /// element stays null.
        /// </summary>
        public AssayStepCycleRunCollection()
        {
            CycleInstanceList = new List<CycleInstance>(); 
        }

        [DataMember]
        public List<CycleInstance> CycleInstanceList { get; private set; } 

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
    /// Step list stored under the contract name AssayStepList; the constructor creates StepList, so
    /// it is null only when read back without it.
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

        /// <summary>
        /// Passes straight to the list, so an index below 0 or at or above Count throws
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

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        /// <summary>
        /// For a List the LINQ Count extension returns the list's own Count; like the indexer, it
        /// throws when StepList is null.
        /// </summary>
        public int Count
        {
            get { return StepList.Count(); }
        }
    }

    /// <summary>
    /// Both temperatures are nullable, so a step can leave either one unset.
    /// </summary>
    [DataContract]
    public class AssayStepTemperatures : AssayStep
    {
        [DataMember]
        public int? SampleCompartmentTemperature { get; set; }

        [DataMember]
        public int? FlowCellTemperature { get; set; }
    }
}
