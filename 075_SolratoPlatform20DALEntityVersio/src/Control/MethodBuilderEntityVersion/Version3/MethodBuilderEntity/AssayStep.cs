/*
 * Describes one assay step as a serializable data contract: its name and type, a cycle template,
 * two collections of cycle instances, nested child steps, recurrence settings, an analysis
 * temperature and the channels it uses. Several members are stored under names that differ from
 * their property names, so stored data depends on those names and not on the property names.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(Immobilization.ImmobilizationCycleTemplate))]
    [KnownType(typeof(CycleTemplate))]
    public class AssayStep
    {
        [DataMember]
        public string Name { get; set; }

        private int _nameIdentifier;
        [DataMember]
        public int NameIdentifier { get { return _nameIdentifier; } set { _nameIdentifier = value; } }

        private AssayStepType _assayStepType;
        /// <summary>
        /// Written and read as "Type", so this name must stay fixed even if the property is
        /// renamed.
        /// </summary>
        [DataMember(Name = "Type")]
        public AssayStepType AssayStepType { get { return _assayStepType; } set { _assayStepType = value; } }

        [DataMember(Name = "CycleRunList")]
        public AssayStepCycleRunCollection CycleRunCollection { get; set; }

        [DataMember(Name = "TotalCycleRunList")]
        public AssayStepCycleRunCollection TotalCycleRunCollection { get; set; }

        /// <summary>
        /// Declared as CycleTemplate; the class's KnownType entry also lets an
        /// ImmobilizationCycleTemplate be read into it.
        /// </summary>
        [DataMember(Name = "Cycle")]
        public CycleTemplate CycleTemplate { get; set; }

        /// <summary>
        /// Steps nest recursively through this collection; nothing here creates it, so it stays
        /// null unless it is set or present in the data.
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
