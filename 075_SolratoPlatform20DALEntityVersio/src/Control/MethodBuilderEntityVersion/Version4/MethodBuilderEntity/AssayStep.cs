/*
 * Describes one step of an assay method as a data contract. A step holds its name and type, the
 * cycle template it runs, the cycle instances it has and in total, recurrence settings, an
 * analysis temperature and the channels it uses. ChildSteps makes steps a tree, because each child
 * is itself an AssayStep held in an AssayStepCollection.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity
{
    /// <summary>
    /// The KnownType entries let the serializer read and write CycleTemplate and
    /// ImmobilizationCycleTemplate objects when they appear in polymorphic members of a step.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CycleTemplate))]
    [KnownType(typeof(ImmobilizationCycleTemplate))]
    public class AssayStep
    {
        private int _nameIdentifier;
        private AssayStepType _assayStepType;

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int NameIdentifier
        {
            get => _nameIdentifier;
            set => _nameIdentifier = value;
        }

        /// <summary>
        /// The element is named Type, so renaming the property leaves stored data readable. Every
        /// member here with an explicit Name behaves the same way.
        /// </summary>
        [DataMember(Name = "Type")]
        public AssayStepType AssayStepType
        {
            get => _assayStepType;
            set => _assayStepType = value;
        }

        [DataMember(Name = "CycleRunList")]
        public AssayStepCycleRunCollection CycleRunCollection { get; set; }

        [DataMember(Name = "TotalCycleRunList")]
        public AssayStepCycleRunCollection TotalCycleRunCollection { get; set; }

        [DataMember(Name = "Cycle")]
        public CycleTemplate CycleTemplate { get; set; }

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
