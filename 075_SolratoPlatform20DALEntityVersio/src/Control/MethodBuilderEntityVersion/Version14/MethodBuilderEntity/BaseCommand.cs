using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity
{
    /// <summary>
    /// Base class of the commands which may be performed as an assay step.
    /// The KnownType attributes list the command types that can be serialized through this type.
    /// </summary>
    [DataContract]
    [KnownType(typeof(InjectImmobilizationCommand))]
    [KnownType(typeof(LigandAimForImmobilizationCommand))]
    [KnownType(typeof(LigandTestInjectCommand))]
    [KnownType(typeof(WashImmobilizationCommand))]
    [KnownType(typeof(AbaCommand))]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(GeneralCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(DualCommand))]
    [KnownType(typeof(DualPartACommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(WashCommand))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    [KnownType(typeof(BaseImmobilizationCommand))]
    public abstract class BaseCommand
    {
        private CommandType _commandType;
        private int _nameIdentifier;

        /// <summary>
        /// The list of child commands.
        /// </summary>
        [DataMember]
        public List<BaseCommand> ChildCommands { get; private set; }

        /// <summary> 
        /// Gets or sets a value indicating whether the running buffer is used.
        /// </summary> 
        [DataMember]
        public bool UseRunningBuffer { get; set; }

        /// <summary>
        /// Assigned only by deserialization in this code, so a new instance keeps Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid UniqueId { get; private set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        [DataMember]
        public string Comment { get; set; }

        /// <summary>
        /// Gets or Sets the version number 
        /// </summary>
        [DataMember]
        public string Version { get; set; }
        
        /// <summary>
        /// Stored under the name "Type", the same element name AssayStep uses.
        /// </summary>
        [DataMember(Name = "Type")]
        public CommandType CommandType
        {
            get
            {
                return _commandType;
            }
            set
            {
                _commandType = value;
            }
        }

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

        [DataMember]
        public FlowPathValue FlowPathValue { get; set; }

        [DataMember]
        public List<CustomVariable> CustomVariables { get; set; }

        [DataMember]
        public PositioningGroup PositioningGroup { get; set; }

        [DataMember]
        public string MixSolution { get; set; }

        /// <summary>
        /// These virtual flags return fixed defaults and ignore the setter, so stored values are
        /// lost. Subclasses must override a flag to keep it.
        /// </summary>
        [DataMember]
        public virtual bool IsMix { get { return false; } set { } }

         [DataMember]
        public virtual bool IsMixSolutionVariable { get { return false; } set { } }

        [DataMember]
        public virtual bool IsMixFractionVariable { get { return false; } set { } }

        /// <summary>
        /// The key to identify a shared well.
        /// </summary>
        [DataMember]
        public PositioningGroup MixSolutionGroup { get; set; }

        /// <summary>
        /// The key to identify a shared well.
        /// </summary>
        [DataMember]
        public PositioningGroup MixWellGroup { get; set; }

        /// <summary>
        /// The key to identify a shared well.
        /// </summary>
        [DataMember]
        public PositioningGroup PredipGroup { get; set; }

        /// <summary>
        /// The key to identify a shared well.
        /// </summary>
        [DataMember]
        public PositioningGroup PredipMixSolutionGroup { get; set; }

        /// <summary>
        /// Gets a value indicating whether or not the actual name of the renameable solution in this step is defined by a method variable.
        /// </summary>
        [DataMember]
        public virtual bool IsSolutionVariable { get { return false; } set { } } 

        [DataMember]
        public virtual bool IsSolutionFlankingVariable { get { return false; } set { } } 

        /// <summary>
        /// The base always yields an empty string. Subclasses that store a name override it.
        /// </summary>
        [DataMember]
        public virtual string SolutionName { get { return ""; } set { } }

        [DataMember]
        public virtual string SolutionNameFlanking { get { return ""; } set { } }

        [DataMember]
        public virtual bool IsFlankingContactTimeVariable { get { return false; } set { } }

        [DataMember]
        public virtual int FlankingContactTime { get; set; }

        [DataMember]
        public virtual bool IsConcentrationVariable { get { return false; } set { } }

        [DataMember]
        public virtual bool IsDilutionVariable { get { return false; } set { } }

        [DataMember]
        public virtual double? Dilution { get; set; }

        [DataMember]
        public virtual bool IsMolecularWeightVariable { get { return false; } set { } }

        /// <summary>
        /// Stored under the name "Fraction", so the property name and the element name differ.
        /// </summary>
        [DataMember(Name = "Fraction")]
        public virtual int MixFraction { get; set; }

        [DataMember]
        public virtual int StabilizationPeriod { get; set; }

        [DataMember]
        public virtual bool IsStabilizationPeriod { get { return false; } set { } }

        [DataMember]
        public virtual int FlowRate { get; set; }

        [DataMember]
        public virtual bool IsFlowRateVariable { get { return false; } set { } }

        /// <summary>
        /// The properties declared with auto get and set keep their stored values even in the base
        /// class.
        /// </summary>
        [DataMember]
        public virtual int DissociationTime { get; set; }

        /// <summary>
        /// Unlike the other flags here, this one keeps its stored value in the base class.
        /// </summary>
        [DataMember]
        public virtual bool IsDissociationTimeVariable { get; set; }

         /// <summary>
        /// The ContactTime in the current unit.
        /// </summary>
        [DataMember]
        public virtual int ContactTime { get; set; }

        [DataMember]
        public virtual bool IsContactTimeVariable { get { return false; } set { } }

        /// <summary>
        /// The WaitTime in the current unit.
        /// </summary>
        [DataMember]
        public virtual double WaitTime { get; set; }

        [DataMember]
        public virtual bool IsWaitTimeVariable { get { return false; } set { } }

        [DataMember]
        public virtual bool UsePredipPosition { get; set; }

        [DataMember]
        public virtual bool UsePredipMixSolutionPosition { get; set; }

        [DataMember]
        public virtual bool IsHighViscosity { get { return false; } set { } }

        [DataMember]
        public virtual int MixWellVolume { get; set; }
    }
}
