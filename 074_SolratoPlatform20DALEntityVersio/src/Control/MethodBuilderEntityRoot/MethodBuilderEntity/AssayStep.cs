/*
 * Holds one step of an assay method as a serializable data contract: its identity, type, cycle
 * template, cycle run lists, recurrence settings, analysis temperature and channel choices. Steps
 * nest through ChildSteps, which forms a tree of AssayStepCollection objects. The cycle runs of
 * each step sit in AssayStepCycleRunCollection objects. The serializer writes only the members
 * marked as data members, and none of them carries logic.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
    /// <summary>
    /// The known types let the serializer resolve ImmobilizationCycleTemplate and CycleTemplate
    /// objects it meets in this step's graph, such as in the Cycle member.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ImmobilizationCycleTemplate))]
    [KnownType(typeof(CycleTemplate))]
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
        /// This is written under the element name Type rather than the property name. Renaming the
        /// property is harmless, but changing this Name stops data saved earlier from reading back.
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

        /// <summary>
        /// No constructor assigns ChildSteps, the run lists or ChannelSelections, so a newly built
        /// step holds null in them until a caller or the serializer fills them.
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
        public int AnalysisTemperature { get; set; }
        
        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; } 
    }
}
