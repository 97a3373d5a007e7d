namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands;
    using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Immobilization;
    using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity;

    /// <summary>
    /// Base abstract class of a command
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
        /// Backing field for command type.
        /// </summary>
        private CommandType _commandType;

        /// <summary>
        /// Gets or sets the child commands.
        /// </summary>
        /// <value>The child commands.</value>
        [DataMember]
        public List<BaseCommand> ChildCommands { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use running buffer].
        /// </summary>
        /// <value><c>true</c> if [use running buffer]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool UseRunningBuffer { get; set; }

        /// <summary>
        /// Gets or sets the unique id.
        /// </summary>
        /// <value>The unique id.</value>
        [DataMember]
        public Guid UniqueId { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>The comment.</value>
        [DataMember]
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the type of the command.
        /// </summary>
        /// <value>The type of the command.</value>
        [DataMember(Name = "Type")]
        public CommandType CommandType
        {
            // The wire name is "Type" (set in the DataMember attribute), so renaming this property
            // does not change stored methods, but changing that Name would stop old files from
            // mapping onto it.
            get
            {
                return _commandType;
            }

            // A plain store with no validation: any CommandType value read from a file is
            // accepted, including values outside the enum's named members.
            set
            {
                _commandType = value;
            }
        }

        /// <summary>
        /// Backing field for name identifier.
        /// </summary>
        private int _nameIdentifier;

        /// <summary>
        /// Gets or sets the name identifier.
        /// </summary>
        /// <value>The name identifier.</value>
        [DataMember]
        public int NameIdentifier
        {
            // Plain backing-field accessor; the value round-trips unchanged through serialization.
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
        /// Gets or sets the flow path value.
        /// </summary>
        /// <value>The flow path value.</value>
        [DataMember]
        public FlowPathValue FlowPathValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is fixed flow path value.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is fixed flow path value; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsFixedFlowPathValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is fixed flowpath insertion or removal.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is fixed falnkging flow path value; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsFixedFlankingFlowPathValue { get; set; }

        /// <summary>
        /// Gets or sets the custom variables.
        /// </summary>
        /// <value>The custom variables.</value>
        [DataMember]
        public List<CustomVariable> CustomVariables { get; set; }

        /// <summary>
        /// Gets or sets the positioning group.
        /// </summary>
        /// <value>The positioning group.</value>
        [DataMember]
        public PositioningGroup PositioningGroup { get; set; }

        /// <summary>
        /// Gets or sets mix solution.
        /// </summary>
        /// <value>
        /// The mix solution.
        /// </value>
        [DataMember]
        public string MixSolution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is mix.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is mix; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsMix
        {
            // Base default for all mix-related flags is false; a command that supports mixing must
            // override both accessors, otherwise a stored true is silently lost on read.
            get
            {
                return false;
            }
            // Empty setter lets deserialization assign the member without error while discarding
            // the value, so the getter's constant wins.
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is mix solution variable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is mix solution variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsMixSolutionVariable
        {
            // Same pattern as IsMix: constant false unless overridden, and the stored value is
            // discarded.
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is mix fraction variable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is mix fraction variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsMixFractionVariable
        {
            // Same pattern as IsMix: constant false unless overridden, and the stored value is
            // discarded.
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the mix solution group.
        /// </summary>
        /// <value>
        ///     The mix solution group.
        /// </value>
        [DataMember]
        public PositioningGroup MixSolutionGroup { get; set; }

        /// <summary>
        /// Gets or sets the mix well group.
        /// </summary>
        /// <value>
        ///     The mix well group.
        /// </value>
        [DataMember]
        public PositioningGroup MixWellGroup { get; set; }

        /// <summary>
        /// Gets or sets the predip group.
        /// </summary>
        /// <value>
        /// The predip group.
        /// </value>
        [DataMember]
        public PositioningGroup PredipGroup { get; set; }

        /// <summary>
        /// Gets or sets the predip mix solution group.
        /// </summary>
        /// <value>
        /// The predip mix solution group.
        /// </value>
        [DataMember]
        public PositioningGroup PredipMixSolutionGroup { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is solution variable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is solution variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsSolutionVariable
        {
            // Overridden with an auto-property in commands such as WashCommand; in any command
            // that does not override it, a stored value never survives a load.
            get
            {
                return false;
            }
            // Discards the value so only overriding commands keep a solution-variable flag.
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has variable solution for injection during insertion and removal.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is variable solution for injection during insertion and removal, otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsSolutionFlankingVariable
        {
            // Constant false here; overriding is the only way to carry a stored flanking-variable
            // flag.
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the name of the solution.
        /// </summary>
        /// <value>The name of the solution.</value>
        [DataMember]
        public virtual string SolutionName
        {
            // Returns an empty string rather than null for commands without a solution, so readers
            // see "" for them; only overriding commands such as WashCommand keep a stored name.
            get
            {
                return "";
            }
            // Stored solution names are dropped for commands that do not override this property.
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets name of the solid for injection during insertion and removal.
        /// </summary>
        /// <value>The name of the solution flanking.</value>
        [DataMember]
        public virtual string SolutionNameFlanking
        {
            // Same as SolutionName: empty string unless overridden, and stored values are dropped.
            get
            {
                return "";
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has variable contact time for injection during insertion and removal.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is variable flanking contact time; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsFlankingContactTimeVariable
        {
            // Constant false unless overridden; the stored value is discarded.
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the flanking contact time.
        /// </summary>
        /// <value>The flanking contact time.</value>
        [DataMember]
        public virtual int FlankingContactTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is concentration variable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is concentration variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsConcentrationVariable
        {
            // Constant false unless overridden, as SolventCorrectionClassicCommand does to force
            // true.
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dilution variable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is dilution variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsDilutionVariable
        {
            // Constant false unless overridden; the stored value is discarded.
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the dilution.
        /// </summary>
        /// <value>The dilution.</value>
        [DataMember]
        public virtual double? Dilution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is molecular weight variable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is molecular weight variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsMolecularWeightVariable
        {
            // Constant false unless overridden; the stored value is discarded.
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the mix fraction.
        /// </summary>
        /// <value>The mix fraction.</value>
        [DataMember(Name = "Fraction")]
        public virtual int MixFraction { get; set; }

        /// <summary>
        /// Gets or sets the stabilization period.
        /// </summary>
        /// <value>The stabilization period.</value>
        [DataMember]
        public virtual int StabilizationPeriod { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is stabilization period.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is stabilization period; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsStabilizationPeriod
        {
            // Constant false unless overridden, even though StabilizationPeriod itself is a normal
            // stored value.
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the flow rate.
        /// </summary>
        /// <value>The flow rate.</value>
        [DataMember]
        public virtual int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is flow rate variable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is flow rate variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsFlowRateVariable
        {
            // Constant false unless overridden; FlowRate is still stored, but its variable flag is
            // not kept.
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the dissociation time.
        /// </summary>
        /// <value>The dissociation time.</value>
        [DataMember]
        public virtual int DissociationTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dissociation time variable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is dissociation time variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsDissociationTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets the contact time.
        /// </summary>
        /// <value>The contact time.</value>
        [DataMember]
        public virtual int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is contact time variable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is contact time variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsContactTimeVariable
        {
            // Constant false unless overridden; ContactTime is still stored.
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the wait time.
        /// </summary>
        /// <value>The wait time.</value>
        [DataMember]
        public virtual double WaitTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is wait time variable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is wait time variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsWaitTimeVariable
        {
            // Constant false unless overridden, as WaitCommand does with an auto-property.
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use predip position for a solution.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use predip position]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool UsePredipPosition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use predip mix solution position for a mix solution.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use predip mix solution position]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool UsePredipMixSolutionPosition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is a command for a solvent with high viscosity.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is command with is high viscosity solvent; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsHighViscosity
        {
            // Constant false unless overridden; the stored value is discarded.
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the mix well volume.
        /// </summary>
        /// <value>
        /// The mix well volume.
        /// </value>
        [DataMember]
        public virtual int MixWellVolume { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [pre wash].
        /// </summary>
        /// <value><c>true</c> if [pre wash]; otherwise, <c>false</c>.</value>
        [DataMember]
        public virtual bool PreWash { get; set; }
    }
}
