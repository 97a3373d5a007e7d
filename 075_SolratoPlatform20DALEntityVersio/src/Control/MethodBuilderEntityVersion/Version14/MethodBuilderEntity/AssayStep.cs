using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Immobilization;
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity
{
    /// <summary>
    /// Represents a step within a method run.
    /// </summary>
    [DataContract]
    [KnownType(typeof(AssayStepImmobilization))]
    [KnownType(typeof(AssayStepTemperatures))]
    public class AssayStep
    {
        /// <summary>
        /// Backing fields for the plain pass-through properties below.
        /// </summary>
        private int _nameIdentifier;
        private AssayStepType _assayStepType;

        /// <summary>
        /// Gets or sets the name of the step.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a numeric representation of the name.
        /// </summary>
        [DataMember]
        public int NameIdentifier
        {
            get
            {
                return _nameIdentifier;
            }
            set
            {
                _nameIdentifier = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the step.
        /// </summary>
        [DataMember(Name = "Type")]
        public AssayStepType AssayStepType
        {
            get
            {
                return _assayStepType;
            }
            set
            {
                _assayStepType = value;
            }
        }

        /// <summary>
        /// Gets or sets the cycle run list.
        /// </summary>
        [DataMember(Name = "CycleRunList")]
        public AssayStepCycleRunCollection CycleRunCollection { get; set; }

        /// <summary>
        /// Gets or sets the total cycle run list.
        /// </summary>
        [DataMember(Name = "TotalCycleRunList")]
        public AssayStepCycleRunCollection TotalCycleRunCollection { get; set; }

        /// <summary>
        /// Gets or sets the cycle.
        /// </summary>
        [DataMember(Name = "Cycle")]
        public CycleTemplate CycleTemplate { get; set; }

        /// <summary>
        /// Gets or sets the isGxP locked status.
        /// </summary>
        [DataMember(Name = "IsGxPLocked")]
        public bool IsGxPLocked { get; set; }

        /// <summary>
        /// Gets or sets the child steps.
        /// </summary>
        [DataMember]
        public AssayStepCollection ChildSteps { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether step occurs on first cycle.
        /// </summary>
        [DataMember]
        public bool First { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether step occurs on last cycle.
        /// </summary>
        [DataMember]
        public bool Last { get; set; }

        /// <summary>
        /// Gets or sets the cycle frequency.
        /// </summary>
        [DataMember]
        public int Every { get; set; }

        /// <summary>
        /// Gets or sets the distribute frequency.
        /// </summary>
        [DataMember]
        public int Distribute { get; set; }

        /// <summary>
        /// Gets or sets the recurrence type.
        /// </summary>
        [DataMember]
        public RecurrenceType RecurrenceType  { get; set; }

        /// <summary>
        /// Gets or sets the selected channels.
        /// </summary>
        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; }
    }
}
