using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity
{
    /// <summary>
    /// Class representing the AssayStep
    /// </summary>
    [DataContract]
    [KnownType(typeof(ImmobilizationCycleTemplate))]
    [KnownType(typeof(CycleTemplate))]
    public class AssayStep
    {

        /// <summary>
        /// Backing fields for NameIdentifier and AssayStepType. Only the properties carry
        /// DataMember, so these names never appear in the XML.
        /// </summary>
        private int _nameIdentifier;
        private AssayStepType _assayStepType;
        /// <summary>
        /// Name of cycle
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// resourceId for Name after localization
        /// </summary>
        [DataMember]
        public int NameIdentifier
        {
            get { return _nameIdentifier; }
            set { _nameIdentifier = value; }
        }

        /// <summary>
        /// type of this step
        /// </summary>
        [DataMember(Name = "Type")]
        public AssayStepType AssayStepType
        {
            // Serialized under the element name "Type", not "AssayStepType". Changing that Name
            // breaks reading existing files.
            get { return _assayStepType; }
            set { _assayStepType = value; }
        }

        /// <summary>
        /// Datastructure which includes all cycle runs for this assaystep
        /// </summary>
        [DataMember(Name = "CycleRunList")]
        public AssayStepCycleRunCollection CycleRunCollection { get; set; }

        /// <summary>
        /// Placeholder for total cycle runs 
        /// </summary>
        [DataMember(Name = "TotalCycleRunList")]
        public AssayStepCycleRunCollection TotalCycleRunCollection { get; set; }

        /// <summary>
        /// Cycle that has been assigned to the assay step.
        /// </summary>
        [DataMember(Name = "Cycle")]
        public CycleTemplate CycleTemplate { get; set; }

        /// <summary>
        /// True if assaystep is locked for edit because of GxP
        /// </summary>
        [DataMember(Name = "IsGxPLocked")]
        public bool IsGxPLocked { get; set; }

        /// <summary>
        /// Collection of substeps
        /// </summary>
        [DataMember]
        public AssayStepCollection ChildSteps { get; set; }


        /// <summary>
        /// For cycle, first cycle within condition.
        /// </summary>
        [DataMember]
        public bool First { get; set; }

        /// <summary>
        /// For cycle, last cycle within condition.
        /// </summary>
        [DataMember]
        public bool Last { get; set; }

        /// <summary>
        /// Number of repeats.
        /// </summary>
        [DataMember]
        public int Every { get; set; }

        /// <summary>
        /// Number of distribution.
        /// </summary>
        [DataMember]
        public int Distribute { get; set; }

        /// <summary>
        /// RecurrenceType
        /// </summary>
        [DataMember]
        public RecurrenceType RecurrenceType { get; set; }


        /// <summary>
        /// The analysis temperature.
        /// </summary>
        [DataMember]
        public int AnalysisTemperature { get; set; }

        /// <summary>
        /// Holds the selections for all channels (foreach channel one selection option)
        /// </summary>
        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; }
    }
}
