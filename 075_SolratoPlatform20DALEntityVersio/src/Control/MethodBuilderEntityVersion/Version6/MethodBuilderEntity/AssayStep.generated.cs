/*
 * Serializable description of one assay step: a name with an integer identifier, a step type,
 * cycle-run collections, a cycle template, nested child steps, recurrence values and channel
 * selections. Every member is a data contract member, so the serializer writes and reads the whole
 * tree, including child steps held in an AssayStepCollection. No constructor assigns the
 * collections, so each one is null until it is set or deserialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity
{
    /// <summary>
    /// The KnownType entries let the CycleTemplate member hold an ImmobilizationCycleTemplate
    /// instance through serialization.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ImmobilizationCycleTemplate))]
    [KnownType(typeof(CycleTemplate))]
    public class AssayStep
    {
        
        /// <summary>
        /// Backing fields that NameIdentifier and AssayStepType read and write unchanged.
        /// </summary>
        private Int32 _nameIdentifier;

        private AssayStepType _assayStepType;

        [DataMember]
        public System.String Name { get; set; }
        [DataMember]
        public Int32 NameIdentifier
        {
            get { return _nameIdentifier; }
            set { _nameIdentifier = value; }
        }
        /// <summary>
        /// Several members have wire names (Type, CycleRunList, TotalCycleRunList, Cycle) that
        /// differ from their property names. Stored data follows the wire name, so keep those
        /// strings if you rename a property.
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
        public Boolean IsGxPLocked { get; set; }
        [DataMember]
        public AssayStepCollection ChildSteps { get; set; }
        [DataMember]
        public Boolean First { get; set; }
        [DataMember]
        public Boolean Last { get; set; }
        [DataMember]
        public Int32 Every { get; set; }
        [DataMember]
        public Int32 Distribute { get; set; }
        [DataMember]
        public RecurrenceType RecurrenceType { get; set; }
        [DataMember]
        public Int32 AnalysisTemperature { get; set; }
        [DataMember]
        public System.Collections.Generic.List<Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.ChannelSelection> ChannelSelections { get; set; }
    }
}
