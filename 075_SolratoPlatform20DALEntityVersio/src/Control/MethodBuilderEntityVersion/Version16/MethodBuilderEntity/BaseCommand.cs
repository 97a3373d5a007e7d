/*
 * Describes a method command and the per-cycle data that places it, as data contracts. A
 * CommandCycleData holds a command, nested cycle data and position rows; each row holds
 * per-channel entries, and each entry points back to a command and an inject position. The mapped
 * row and channel types wrap another instance of the same interface through a backing-object
 * member and keep their own values beside it. Interface-typed members depend on the known-type
 * attributes to resolve concrete classes when stored data is read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity
{
    /// <summary>
    /// Every concrete command that can sit in a BaseCommand-typed member, ChildCommands included,
    /// must be listed here, or it cannot be written or read back through the base type.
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
    [KnownType(typeof(DualPartACommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(GeneralCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(WashCommand))]
    [KnownType(typeof(EjectTrayCommand))]
    public abstract class BaseCommand
    {
        /// <summary>
        /// These back CommandType and NameIdentifier; the serializer goes through the properties,
        /// not the fields.
        /// </summary>
        private CommandType _commandType;
        private int _nameIdentifier;

        /// <summary>
        /// The setter is private and nothing in this class assigns the list, so it gets a value
        /// only when the serializer reads it from stored data; on a newly built command it is null.
        /// </summary>
        [DataMember]
        public List<BaseCommand> ChildCommands { get; private set; }

        [DataMember]
        public bool UseRunningBuffer { get; set; }

        /// <summary>
        /// UniqueId follows the same pattern: nothing in this class sets it, so only reading stored
        /// data gives it a value.
        /// </summary>
        [DataMember]
        public Guid UniqueId { get; private set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Stored as Type, as in AssayStep.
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
        public bool IsFixedFlowPathValue { get; set; }

        [DataMember]
        public bool IsFixedFlankingFlowPathValue { get; set; }

        [DataMember]
        public List<CustomVariable> CustomVariables { get; set; }

        [DataMember]
        public PositioningGroup PositioningGroup { get; set; }

        [DataMember]
        public string MixSolution { get; set; }

        /// <summary>
        /// In this class IsMix and every other virtual flag with a fixed getter and an empty setter
        /// report false, or an empty string for the solution names, and drop any value read from
        /// storage. A derived command must override one to keep a real value, and the base defaults
        /// are still written out.
        /// </summary>
        [DataMember]
        public virtual bool IsMix
        {
            get { return false; } 
            set {}
        }

        [DataMember]
        public virtual bool IsMixSolutionVariable
        {
            get { return false; }
            set { }
        }

        [DataMember]
        public virtual bool IsMixFractionVariable
        {
            get { return false; }
            set { }
        }

        [DataMember]
        public PositioningGroup MixSolutionGroup { get; set; }

        [DataMember]
        public PositioningGroup MixWellGroup { get; set; }

        [DataMember]
        public PositioningGroup PredipGroup { get; set; }

        [DataMember]
        public PositioningGroup PredipMixSolutionGroup { get; set; }

        [DataMember]
        public virtual bool IsSolutionVariable
        {
            get { return false; }
            set { }
        }

        [DataMember]
        public virtual bool IsSolutionFlankingVariable
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// This base implementation returns an empty string, never null.
        /// </summary>
        [DataMember]
        public virtual string SolutionName
        {
            get { return ""; }
            set { }
        }

        [DataMember]
        public virtual string SolutionNameFlanking
        {
            get { return ""; }
            set { }
        }

        [DataMember]
        public virtual bool IsFlankingContactTimeVariable
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// FlankingContactTime is a plain auto-property, so its value round-trips without an
        /// override, as do Dilution, MixFraction, StabilizationPeriod, FlowRate, DissociationTime,
        /// ContactTime, WaitTime, the predip switches and MixWellVolume.
        /// </summary>
        [DataMember]
        public virtual int FlankingContactTime { get; set; }

        [DataMember]
        public virtual bool IsConcentrationVariable
        {
            get { return false; }
            set { }
        }

        [DataMember]
        public virtual bool IsDilutionVariable
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Nullable, so a stored null reads back as null rather than 0.
        /// </summary>
        [DataMember]
        public virtual double? Dilution { get; set; }

        [DataMember]
        public virtual bool IsMolecularWeightVariable
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Stored as Fraction, not MixFraction.
        /// </summary>
        [DataMember(Name = "Fraction")]
        public virtual int MixFraction { get; set; }

        [DataMember]
        public virtual int StabilizationPeriod { get; set; }

        [DataMember]
        public virtual bool IsStabilizationPeriod
        {
            get { return false; }
            set { }
        }

        [DataMember]
        public virtual int FlowRate { get; set; }

        [DataMember]
        public virtual bool IsFlowRateVariable
        {
            get { return false; }
            set { }
        }

        [DataMember]
        public virtual int DissociationTime { get; set; }

        /// <summary>
        /// This is the only Is-prefixed flag declared as an auto-property, so it keeps its value in
        /// this class while its sibling flags do not.
        /// </summary>
        [DataMember]
        public virtual bool IsDissociationTimeVariable { get; set; }

        [DataMember]
        public virtual int ContactTime { get; set; }

        [DataMember]
        public virtual bool IsContactTimeVariable
        {
            get { return false; }
            set { }
        }

        [DataMember]
        public virtual double WaitTime { get; set; }

        [DataMember]
        public virtual bool IsWaitTimeVariable
        {
            get { return false; }
            set { }
        }

        [DataMember]
        public virtual bool UsePredipPosition { get; set; }

        [DataMember]
        public virtual bool UsePredipMixSolutionPosition { get; set; }

        [DataMember]
        public virtual bool IsHighViscosity
        {
            get { return false; }
            set { }
        }

        [DataMember]
        public virtual int MixWellVolume { get; set; }
    }

    /// <summary>
    /// One numbered channel and whether it is used; AssayStep keeps a list of these for each step.
    /// </summary>
    [DataContract]
    public class ChannelSelection
    {
        [DataMember]
        public bool IsChannelUsed { get; set; }

        [DataMember]
        public int ChannelNumber { get; set; }
    }

    /// <summary>
    /// Wraps another channel entry through CommandChannelCycleDataBackingObject and stores its own
    /// suffix, usage flag, command and position beside it. The backing object is typed as the
    /// interface, so its concrete class must be one of the three listed known types.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandChannelCycleDataMapped : ICommandChannelCycleData
    {
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        [DataMember]
        public string SolutionPostSuffix { get; set; }

        [DataMember]
        public bool IsChannelUsed { get; set; }

        [DataMember]
        public BaseCommand Command { get; set; }

        [DataMember]
        public InjectPosition SolutionPosition { get; set; }
    }

    /// <summary>
    /// Has the same wrapping shape as CommandChannelCycleDataMapped, but without SolutionPostSuffix
    /// and with a nullable, virtual Concentration of its own.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandChannelCycleDataMappedSingleCycleKinetics : ICommandChannelCycleData
    {
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        [DataMember]
        public bool IsChannelUsed { get; set; }

        [DataMember]
        public BaseCommand Command { get; set; }

        [DataMember]
        public InjectPosition SolutionPosition { get; set; }

        [DataMember]
        public virtual double? Concentration { get; set; }
    }

    /// <summary>
    /// The unwrapped channel entry carrying solution details. CustomVariableValues has a private
    /// setter and no initializer, so it gets a value only from stored data.
    /// </summary>
    [DataContract]
    public class CommandChannelCycleData : ICommandChannelCycleData
    {
        [DataMember]
        public List<CustomVariable> CustomVariableValues { get; private set; }

        [DataMember]
        public int ChannelNumber { get; set; }

        [DataMember]
        public BaseCommand Command { get; set; }

        [DataMember]
        public InjectPosition SolutionPosition { get; set; }

        [DataMember]
        public bool IsChannelUsed { get; set; }

        [DataMember]
        public string SolutionName { get; set; }

        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public double? Dilution { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }
    }

    /// <summary>
    /// Root of the placement tree. ChildCommandCycleDataList nests cycle data of the same type and
    /// is filled only by the serializer, and PositionRows holds interface-typed rows whose classes
    /// come from the known types above.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandPositionRowMapped))]
    [KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
    public class CommandCycleData
    {
        [DataMember]
        public List<CommandCycleData> ChildCommandCycleDataList { get; private set; }

        [DataMember]
        public List<ICommandPositionRow> PositionRows { get; set; }

        [DataMember]
        public BaseCommand Command { get; set; }
    }

    /// <summary>
    /// Stored as CommandPositionRowEntity, which must stay for existing data to load. Its
    /// interface-typed channel list needs the three channel known types.
    /// </summary>
    [DataContract(Name = "CommandPositionRowEntity")]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandPositionRow : ICommandPositionRow
    {
        [DataMember]
        public List<ICommandChannelCycleData> Channels { get; set; }

        [DataMember]
        public PositionRowType PositionRowType { get; set; }

        [DataMember]
        public int InjectNumber { get; set; }

        [DataMember]
        public int PositionId { get; set; }

        [DataMember]
        public int ContactTime { get; set; }

        [DataMember]
        public int MixFraction { get; set; }

        [DataMember]
        public int FlowRate { get; set; }

        [DataMember]
        public int DissociationTime { get; set; }

        [DataMember]
        public bool PositionLocked { get; set; }

        [DataMember]
        public bool IsImportedPosition { get; set; }
    }

    /// <summary>
    /// Holds a backing row of the same interface plus the same fields as CommandPositionRow. It
    /// therefore lists the row known types for the backing row and the channel known types for the
    /// channel lists.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandPositionRowMapped))]
    [KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
	public class CommandPositionRowMapped : ICommandPositionRow
	{
        [DataMember]
		public ICommandPositionRow CommandPositionRowBackingObject { get; set; }

        [DataMember]
	    public List<ICommandChannelCycleData> Channels { get; set; }

	    [DataMember]
	    public PositionRowType PositionRowType { get; set; }

	    [DataMember]
	    public int InjectNumber { get; set; }

	    [DataMember]
	    public int PositionId { get; set; }

	    [DataMember]
	    public int ContactTime { get; set; }

	    [DataMember]
	    public int MixFraction { get; set; }

	    [DataMember]
	    public int FlowRate { get; set; }

	    [DataMember]
	    public int DissociationTime { get; set; }

	    [DataMember]
	    public bool PositionLocked { get; set; }

	    [DataMember]
	    public bool IsImportedPosition { get; set; }
	}
}
