using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity
{
    /// <summary>
    /// An assay step.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ImmobilizationCycleTemplate))]
    [KnownType(typeof(CycleTemplate))]
    public class AssayStep
    {
        /// <summary>
        /// Backing field; the value is stored under the property name NameIdentifier, not under
        /// this field name.
        /// </summary>
        private int _nameIdentifier;
        /// <summary>
        /// Backing field for AssayStepType. Its data member is named "Type", so renaming the
        /// property does not change stored files, but changing that Name would.
        /// </summary>
        private AssayStepType _assayStepType;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the name identifier.
        /// </summary>
        /// <value>
        /// The name identifier.
        /// </value>
        [DataMember]
        public int NameIdentifier
        {
            // Plain pass-through with no uniqueness or range check. Callers must keep identifiers
            // consistent across sibling steps themselves.
            get { return _nameIdentifier; }
            // The setter also runs during deserialization, because the data member is the property
            // and not this field.
            set { _nameIdentifier = value; }
        }

        /// <summary>
        /// Gets or sets the type of the assay step.
        /// </summary>
        /// <value>
        /// The assay step type.
        /// </value>
        [DataMember(Name="Type")]
        public AssayStepType AssayStepType
        {
            // If the stream has no "Type" element, the getter returns the default enum value.
            get { return _assayStepType; }
            // Setting the type does not update CycleTemplate or ChildSteps. Callers must keep them
            // consistent with the step type themselves.
            set { _assayStepType = value; }
        }

        /// <summary>
        /// Gets or sets the cycle run collection.
        /// </summary>
        /// <value>
        /// The cycle run collection.
        /// </value>
        [DataMember(Name = "CycleRunList")]
        public AssayStepCycleRunCollection CycleRunCollection { get; set; }

        /// <summary>
        /// Gets or sets the total cycle run collection.
        /// </summary>
        /// <value>
        /// The total cycle run collection.
        /// </value>
        [DataMember(Name = "TotalCycleRunList")]
        public AssayStepCycleRunCollection TotalCycleRunCollection { get; set; }

        /// <summary>
        /// Gets or sets the cycle template.
        /// </summary>
        /// <value>
        /// The cycle template.
        /// </value>
        [DataMember(Name="Cycle")]
        public CycleTemplate CycleTemplate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this is locked in GxP settings.
        /// </summary>
        /// <value>
        ///   <c>true</c> if GxP Settings; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name="IsGxPLocked")]
        public bool IsGxPLocked { get; set; }

        /// <summary>
        /// Gets or sets the child steps.
        /// </summary>
        /// <value>
        /// The child steps.
        /// </value>
        [DataMember]
        public AssayStepCollection ChildSteps { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this is the first child step.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is first; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool First { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this is the last child step.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is last; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool Last { get; set; }

        /// <summary>
        /// Gets or sets the cycle every.
        /// </summary>
        /// <value>
        /// The cycle every.
        /// </value>
        [DataMember]
        public int Every { get; set; }

        /// <summary>
        /// Gets or sets the distribute positions every.
        /// </summary>
        /// <value>
        /// The distribute positions every.
        /// </value>
        [DataMember]
        public int Distribute { get; set; }

        /// <summary>
        /// Gets or sets the type of the recurrence.
        /// </summary>
        /// <value>
        /// The type of the recurrence.
        /// </value>
        [DataMember]
        public RecurrenceType RecurrenceType { get; set; }

        /// <summary>
        /// Gets or sets the analysis temperature.
        /// </summary>
        /// <value>
        /// The analysis temperature.
        /// </value>
        [DataMember]
        public int AnalysisTemperature { get; set; }

        /// <summary>
        /// Gets or sets the channel selections.
        /// </summary>
        /// <value>
        /// The channel selections.
        /// </value>
        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; }
    }
}
