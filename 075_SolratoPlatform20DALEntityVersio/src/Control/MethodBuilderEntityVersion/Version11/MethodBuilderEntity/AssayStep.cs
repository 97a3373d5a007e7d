/*
 * Data-contract shape of one assay step as DataContractSerializer reads and writes it. It holds a
 * name and type, two cycle run lists, a cycle template, a lock flag, nested child steps,
 * recurrence settings, a temperature and per-channel selections. The KnownType entries let the
 * serializer accept a CycleTemplate or an ImmobilizationCycleTemplate wherever a member declares
 * one of those types.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Immobilization;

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
        /// The element is named "Type", so the property can be renamed without changing stored
        /// data, but changing the Name argument stops existing data from being read into this
        /// member.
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
        /// Stored as CycleRunList and TotalCycleRunList; nothing here initializes either member, so
        /// both stay null when the element is absent.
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
        /// Steps can nest through ChildSteps; a step read without this element keeps it null.
        /// </summary>
        [DataMember]
        public AssayStepCollection ChildSteps { get; set; }

        [DataMember]
        public bool First { get; set; }

        [DataMember]
        public bool Last { get; set; }

        /// <summary>
        /// Every, Distribute, First, Last and RecurrenceType are stored as given; no range is
        /// enforced here, so an Every of 0 or less is kept.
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
    }
}
