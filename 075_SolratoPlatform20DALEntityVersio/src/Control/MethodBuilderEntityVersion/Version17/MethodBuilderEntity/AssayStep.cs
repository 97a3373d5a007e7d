/*
 * Defines the serialized shape of an assay step: its identity, its step type, the cycle template
 * that holds its commands, two lists of cycle instances, nested child steps, recurrence settings
 * and per-channel selections. DataContractSerializer reads and writes it. Where a DataMember gives
 * a Name, that name is used on the wire instead of the property name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity
{
    /// <summary>
    /// The KnownType entries let a member typed AssayStep carry either subclass. Without them, the
    /// serializer throws when it meets a derived instance under a base-typed member.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Immobilization.AssayStepImmobilization))]
    [KnownType(typeof(AssayStepTemperatures))]
    public class AssayStep
    {
        private int _nameIdentifier;
        private AssayStepType _assayStepType;

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public int NameIdentifier
        {
            get { return _nameIdentifier; }
            set { _nameIdentifier = value; }
        }

        /// <summary>
        /// Written under the element name Type. Renaming the property keeps the contract, but
        /// changing this Name would leave the value at its default when reading data written under
        /// the old name.
        /// </summary>
        [DataMember(Name = "Type")]
        public AssayStepType AssayStepType
        {
            get { return _assayStepType; }
            set { _assayStepType = value; }
        }

        /// <summary>
        /// CycleRunList and TotalCycleRunList are independent lists of cycle instances, and nothing
        /// in this class keeps them in step.
        /// </summary>
        [DataMember(Name = "CycleRunList")]
        public AssayStepCycleRunCollection CycleRunCollection { get; set; }

        [DataMember(Name = "TotalCycleRunList")]
        public AssayStepCycleRunCollection TotalCycleRunCollection { get; set; }

        [DataMember(Name = "Cycle")]
        public CycleTemplate CycleTemplate { get; set; }

        [DataMember(Name = "IsGxPLocked")]
        public bool IsGxPLocked { get; set; }

        /// <summary>
        /// Steps nest through ChildSteps, so a step tree of any depth is written recursively. The
        /// value is null when no children were written.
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

        /// <summary>
        /// One entry per channel, each pairing a channel number with a used flag. The list is null
        /// unless assigned, since this class has no constructor that creates it.
        /// </summary>
        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; }
    }
}
