using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands;
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity
{
    /// <summary>
    /// Base of all version 19 commands. Every concrete command that can appear in a ChildCommands
    /// list or a step must be listed as a known type, or reading such a file fails.
    /// </summary>
    [DataContract]
    [KnownType(typeof(BaseImmobilizationCommand))]
    [KnownType(typeof(InjectImmobilizationCommand))]
    [KnownType(typeof(LigandAimForImmobilizationCommand))]
    [KnownType(typeof(LigandTestInjectCommand))]
    [KnownType(typeof(WashImmobilizationCommand))]

    [KnownType(typeof(AbaCommand))]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(DualCommand))]
    [KnownType(typeof(DualPartCommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(GeneralCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(WashCommand))]
    [KnownType(typeof(EjectTrayCommand))]
    [KnownType(typeof(PolyCommand))]
    [KnownType(typeof(PolyPartCommand))]
    public abstract class BaseCommand
    {
        /// <summary>
        /// Backing fields for the explicit Type and NameIdentifier properties.
        /// </summary>
        private CommandType _commandType;
        private int _nameIdentifier;

        /// <summary>
        /// Gets or sets the child commands of this command
        /// This kind of doesnt make sense here, however it's important to make it possible to serialize
        /// Special commands like CycleBlock etc Check the CycleRunValidator class to see how this could be used.
        /// </summary>
        [DataMember]
        public List<BaseCommand> ChildCommands { get; set; }

        /// <summary>
        /// Gets or sets if the running buffer flag has been set or not.
        /// </summary>
        [DataMember]
        public bool UseRunningBuffer { get; set; }

        /// <summary>
        /// Gets or sets the identifier that is used by EditorRules etc to make unique identification
        /// of command instances
        /// </summary>
        [DataMember]
        public Guid UniqueId { get; set; }
        /// <summary>
        /// Gets or sets the name of the command
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the free comment allowed for this command
        /// </summary>
        [DataMember]
        public string Comment { get; set; }
        /// <summary>
        /// Gets or sets the version number for this command
        /// This is an internal version number (command version number).
        /// </summary>
        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the command type
        /// </summary>
        [DataMember(Name = "Type")]
        public CommandType CommandType
        {
            get { return _commandType; }
            set { _commandType = value; }
        }

        [DataMember]
        public int NameIdentifier
        {
            get { return _nameIdentifier; }
            set { _nameIdentifier = value; }
        }

        [DataMember]
        public FlowPathValue FlowPathValue { get; set; }

        [DataMember]
        public bool IsFixedFlowPathValue { get; set; }

        /// <summary>
        /// Gets or sets whether the FlankingFlowPath part of FlowPathValue is fixed
        /// </summary>
        [DataMember]
        public bool IsFixedFlankingFlowPathValue { get; set; }

        [DataMember]
        public List<CustomVariable> CustomVariables { get; set; }

        /// <summary>
        /// Positioning group for the command's main solution. The other groups below cover the mix
        /// solution, the mix well and the predip positions.
        /// </summary>
        [DataMember]
        public PositioningGroup PositioningGroup { get; set; }

        [DataMember]
        public string MixSolution { get; set; }

        /// <summary>
        /// Fixed members with an empty setter: the getter always returns false and the setter drops
        /// what is read. A subclass has to override them to store a real value.
        /// </summary>
        [DataMember]
        public virtual bool IsMix { get { return false; } set {} }

        [DataMember]
        public virtual bool IsMixSolutionVariable { get { return false; } set { } }

        [DataMember]
        public virtual bool IsMixFractionVariable { get { return false; } set { } }

        [DataMember]
        public PositioningGroup MixSolutionGroup { get; set; }

        [DataMember]
        public PositioningGroup MixWellGroup { get; set; }

        [DataMember]
        public PositioningGroup PredipGroup { get; set; }

        [DataMember]
        public PositioningGroup PredipMixSolutionGroup { get; set; }

        /// <summary>
        /// Gets the solution is variable. If this is true, the solution must be searched for on the tray.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is solution variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsSolutionVariable 
        { 
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets whether the flanking solution is variable.
        /// </summary>
        [DataMember]
        public virtual bool IsSolutionFlankingVariable 
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or set the name of the solution that must be used
        /// </summary>
        [DataMember]
        public virtual string SolutionName 
        {
            // The base returns an empty string, not null. Subclasses that override with an
            // auto-property return null when the value is missing.
            get
            {
                return "";
            }
            set
            {
            }
        } 
        
        /// <summary>
        /// Gets the solution that must be used in a command performed during flanking 
        /// Flanking is similar to am sandwich desorption, but is done in between each cycle in a running buffer.
        /// </summary>
        /// <value>
        /// The solution name flanking.
        /// </value>
        [DataMember]
        public virtual string SolutionNameFlanking 
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        [DataMember]
        public virtual bool IsFlankingContactTimeVariable
        {
            get
            {
                return false;
            }
            set
            {
            }
        }


        /// <summary>
        /// A plain virtual auto-property, so it round-trips even without an override, unlike the
        /// fixed flags above.
        /// </summary>
        [DataMember]
        public virtual int FlankingContactTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets wheter the concentration of the solution used for command execution is variable or not
        /// </summary>
        /// <value><c>true</c> if concentration is variable; otherwise, <c>false</c>.</value>
        [DataMember]
        public virtual bool IsConcentrationVariable
        {
            get
            {
                return false;
            }
            set
            {

            }
        }

        /// <summary>
        /// Gets or sets wheter the dilution of the solution used for command execution is variable or not
        /// </summary>
        /// <value><c>true</c> if dilution is variable; otherwise, <c>false</c>.</value>
        [DataMember]
        public virtual bool IsDilutionVariable
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the dilution of the solution used for command execution.
        /// If <c>IsDilutionVariable</c> is <c>true</c> this will mapped into an assay step variable
        /// </summary>
        /// <value>The dilution.</value>
        [DataMember]
        public virtual double? Dilution { get; set; }

        /// <summary>
        /// Gets or sets whether the molecular weight is variable or not
        /// </summary>
        /// <value><c>true</c> if concentration molecule weight is variable; otherwise, <c>false</c>.</value>
        [DataMember]
        public virtual bool IsMolecularWeightVariable
        {
            get
            {
                return false;
            }
            set
            {

            }
        }

        /// <summary>
        /// Stored as "Fraction". Renaming that contract name breaks reading existing files.
        /// </summary>
        [DataMember(Name = "Fraction")]
        public virtual int MixFraction { get; set; }

        /// <summary>
        /// Gets or sets the period of time set allowed for temperature stabilization prior to this command execution
        /// </summary>
        /// <value>The stabilization period.</value>
        [DataMember]
        public virtual int StabilizationPeriod { get; set; }

        /// <summary>
        /// Gets or sets whether the stabilization period is enabled
        /// </summary>
        /// <value><c>true</c> if this instance is stabilizing period; otherwise, <c>false</c>.</value>
        [DataMember]
        public virtual bool IsStabilizationPeriod { get { return false; } set { } }

        /// <summary>
        /// Gets or sets the flow rate.
        /// </summary>
        /// <value>The flow rate.</value>
        [DataMember]
        public virtual int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets whether the flow rate is variable or not
        /// </summary>
        /// <value>
        /// <c>true</c> if flow rate is variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsFlowRateVariable
        {
            get
            {
                return false;
            }
            set
            {

            }
        }

        /// <summary>
        /// The amount of time in seconds allowed during collection of hits or dissociation of sample.
        /// </summary>
        [DataMember]
        public virtual int DissociationTime { get; set; }

        /// <summary>
        /// Unlike the other variable flags, this is a real auto-property, so it round-trips on
        /// every command.
        /// </summary>
        [DataMember]
        public virtual bool IsDissociationTimeVariable { get; set; }

        [DataMember]
        public virtual int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets whether the contact time is variable or not
        /// </summary>
        /// <value>
        /// <c>true</c> if contact time is variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsContactTimeVariable
        {
            get
            {
                return false;
            }
            set
            {

            }
        }
        
        /// <summary>
        /// Gets or sets the wait time
        /// </summary>
        [DataMember]
        public virtual double WaitTime { get; set; }

        [DataMember]
        public virtual bool IsWaitTimeVariable
        {
            get
            {
                return false;
            }
            set
            {

            }
        }

        /// <summary>
        /// Auto-properties that round-trip on every command. Subclasses that override them keep the
        /// same element names.
        /// </summary>
        [DataMember]
        public virtual bool UsePredipPosition
        {
            get;
            set;
        }

        [DataMember]
        public virtual bool UsePredipMixSolutionPosition
        {
            get;
            set;
        }

        [DataMember]
        public virtual bool IsHighViscosity
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        
        [DataMember]
        public virtual int MixWellVolume
        {
            get;
            set;
        }
    }
}
