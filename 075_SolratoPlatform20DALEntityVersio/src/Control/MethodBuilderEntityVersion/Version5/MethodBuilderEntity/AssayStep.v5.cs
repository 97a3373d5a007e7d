using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity
{
    /// <summary>
    /// Data contract for one step of an older saved method. The KnownType entries let the
    /// serializer read the two cycle template kinds named here when they appear in the Cycle
    /// member.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CycleTemplate))]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Immobilization.ImmobilizationCycleTemplate))]
    public class AssayStep
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int NameIdentifier
        {
            get { return _nameIdentifier; }
            set { _nameIdentifier = value; }
        }
        /// <summary>
        /// Stored under the element name "Type", so renaming the property keeps old files readable
        /// but changing Name breaks them.
        /// </summary>
        [DataMember(Name="Type")]
        public AssayStepType AssayStepType
        {
            get { return _assayStepType; }
            set { _assayStepType = value; }
        }
        
        /// <summary>
        /// The Name values keep the old "List" element names, so files saved with them still map
        /// onto these properties.
        /// </summary>
        [DataMember(Name="CycleRunList")] 
        public AssayStepCycleRunCollection CycleRunCollection { get; set; }
        /// <summary>
        /// Uses the same collection type as CycleRunCollection but is stored under a separate
        /// element name.
        /// </summary>
        [DataMember(Name = "TotalCycleRunList")]
        public AssayStepCycleRunCollection TotalCycleRunCollection { get; set; }
        
        /// <summary>
        /// Stored as "Cycle". A derived template is read only if its type is listed as a KnownType
        /// above.
        /// </summary>
        [DataMember(Name ="Cycle")] 
        public CycleTemplate CycleTemplate { get; set; }
        
        [DataMember(Name ="IsGxPLocked")] 
        public bool IsGxPLocked { get; set; }

        /// <summary>
        /// Steps can nest through this collection. It is null unless the file supplies it or the
        /// caller sets it.
        /// </summary>
        [DataMember]
        public AssayStepCollection ChildSteps { get; set; }

        [DataMember]
        public bool First { get; set; }

        [DataMember]
        public bool Last { get; set; }

        /// <summary>
        /// Every, Distribute, First, Last and RecurrenceType are stored as plain values; nothing in
        /// this class checks them against each other.
        /// </summary>
        [DataMember]
        public int Every { get; set; }

        [DataMember]
        public int Distribute { get; set; }

        [DataMember]
        public RecurrenceType RecurrenceType { get; set; }

        [DataMember]
        public int AnalysisTemperature { get; set; }

        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; }

        /// <summary>
        /// This is used to make identifying an AssayStep easier than just using the name. The AssayStepType
        /// can also be used.
        /// </summary>
        private int _nameIdentifier;

        /// <summary>
        /// Represents the type of the AssayStep
        /// </summary>
        private AssayStepType _assayStepType;
    }

    /// <summary>
    /// Class that represents a list of cycle templates.
    /// </summary>
    [DataContract(Name="AssayStepCycleRunList")]
    public sealed class AssayStepCycleRunCollection : IEnumerable<CycleInstance>
    {
        /// <summary>
        /// Creates a new instance of <see cref="AssayStepCycleRunCollection"/> class.
        /// </summary>
        public AssayStepCycleRunCollection()
        {
            // The constructor is not run when DataContractSerializer reads a file, so
            // CycleInstanceList comes only from the file and may be null there.
            CycleInstanceList = new List<CycleInstance>();
        }

        /// <summary>
        /// Gets or sets the list of cycle templates.
        /// </summary>
        [DataMember]
        public List<CycleInstance> CycleInstanceList
        {
            // The private setter is still written by the serializer, which is how a loaded file
            // fills the list.
            get; 
            private set;
        }
        #region IEnumerable Implementation

        /// <summary>
        /// Both enumerators hand out the inner list's enumerator, so they throw if the list is
        /// null.
        /// </summary>
        IEnumerator<CycleInstance> IEnumerable<CycleInstance>.GetEnumerator()
        {
            return CycleInstanceList.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return CycleInstanceList.GetEnumerator();
        }

        #endregion
        
    }

    /// <summary>
    /// Class that represents a list of assay steps.
    /// </summary>
    [DataContract(Name="AssayStepList")]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Immobilization.AssayStepImmobilization))]
    public class AssayStepCollection : IEnumerable<AssayStep>
    {
        /// <summary>
        /// Gets or sets the list of AssayStep.
        /// </summary>
        [DataMember]
        public List<AssayStep> StepList
        {
            // The constructor creates it, so only deserialized data without the list leaves it
            // null.
            get;
            set;
        }

        public AssayStepCollection()
        {
            StepList = new List<AssayStep>();
        }

        /// <summary>
        /// Gets the AssayStep at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>AssayStep</returns>
        public AssayStep this[int index]
        {
            // Passes straight to the list, so an out-of-range index throws
            // ArgumentOutOfRangeException.
            get { return StepList[index]; }
            set { StepList[index] = value; }
        }
        

        #region IEnumerable Implementation

        public IEnumerator<AssayStep> GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return StepList.GetEnumerator();
        }
        

        #endregion

        /// <summary>
        /// Gets the count of the number of AssayStep instances
        /// </summary>
        public int Count
        {
            get
            {
                // Uses the LINQ Count() extension, which throws on a null StepList.
                return StepList.Count();
            }
        }
        
    }

}
