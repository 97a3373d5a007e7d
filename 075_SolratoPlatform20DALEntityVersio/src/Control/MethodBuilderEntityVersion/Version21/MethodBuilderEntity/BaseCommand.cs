using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity.Positions;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity
{
    #region BaseCommand

    /// <summary>
    /// DataContractSerializer can only read a BaseCommand field or list entry as a derived type if
    /// that type is listed here. A new command subclass that is not added will fail to deserialize
    /// from a stored method file.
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
    [KnownType(typeof(InjectAndEluteCommand))]
    public abstract class BaseCommand
    {
        #region Fields

        /// <summary>
        /// The stored element names come from the DataMember properties, not from these fields.
        /// Renaming these fields leaves the file format unchanged.
        /// </summary>
        private CommandType commandType;
        private int nameIdentifier;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Nested commands are stored recursively as BaseCommand, so they use the same KnownType
        /// list. The list is null when the element is absent from the file, and readers must allow
        /// for that.
        /// </summary>
        [DataMember]
        public List<BaseCommand> ChildCommands { get; set; }

        /// <summary>
        /// Commands whose property keeps its default read back as false here.
        /// </summary>
        [DataMember]
        public bool UseRunningBuffer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the unique id of the command.
        /// </summary>
        /// <value>
        /// The unique id of the command.
        /// </value>
        [DataMember]
        public Guid UniqueId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the name of the command.
        /// </summary>
        /// <value>
        /// The name of the command.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the name of the comment.
        /// </summary>
        /// <value>
        /// The name of the comment.
        /// </value>
        [DataMember]
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the version of the command.
        /// </summary>
        /// <value>
        /// The version of the command.
        /// </value>
        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the type of the command.
        /// </summary>
        /// <value>
        /// The type of the command.
        /// </value>
        [DataMember(Name = "Type")]
        public CommandType CommandType { get => commandType; set => commandType = value; }

        /// <summary>
        /// Gets or sets a value indicating whether the name identifier of the command.
        /// </summary>
        /// <value>
        /// The name identifier of the command.
        /// </value>
        [DataMember]
        public int NameIdentifier { get => nameIdentifier; set => nameIdentifier = value; }

        /// <summary>
        /// This is null when a stored command has no flow path element. FlowPathValue's constructor
        /// does not run during deserialization.
        /// </summary>
        [DataMember]
        public FlowPathValue FlowPathValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is fixed flow path value.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is fixed flow path value; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsFixedFlowPathValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is fixed flow path value for flanking solutions.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is fixed flow path value; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsFixedFlankingFlowPathValue { get; set; }

        /// <summary>
        /// Gets or sets the custom variables.
        /// </summary>
        /// <value>
        /// The custom variables.
        /// </value>
        [DataMember]
        public List<Commands.CustomVariable> CustomVariables { get; set; }

        /// <summary>
        /// Gets or sets the positioning group.
        /// </summary>
        /// <value>
        /// The positioning group.
        /// </value>
        [DataMember]
        public PositioningGroup PositioningGroup { get; set; }

        /// <summary>
        /// Gets or sets the mix solution.
        /// </summary>
        /// <value>
        /// The mix solution.
        /// </value>
        [DataMember]
        public string MixSolution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the component is a mix.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is a mix; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsMix { get => false; set { } }

        /// <summary>
        /// Gets or sets a value indicating whether the solution of the mix of this instance is a variable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is a mix solution variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsMixSolutionVariable { get => false; set { } }
        
        /// <summary>
        /// Gets or sets a value indicating whether the fraction of the mix of this instance is a variable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is a mix fraction variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public virtual bool IsMixFractionVariable { get => false; set { } }

        /// <summary>
        /// Gets or sets the positioning group of the mixing solutions in auto dilution.
        /// </summary>
        /// <value>
        /// The positioning group of the mixing solutions.
        /// </value>
        [DataMember]
        public PositioningGroup MixSolutionGroup { get; set; }

        /// <summary>
        /// Gets or sets the positioning group of the mixing wells in auto dilution.
        /// </summary>
        /// <value>
        /// The positioning group of the mixing wells.
        /// </value>
        [DataMember]
        public PositioningGroup MixWellGroup { get; set; }

        /// <summary>
        /// Gets or sets the positioning group of the predip wells in auto dilution.
        /// </summary>
        /// <value>
        /// The positioning group of the predip wells.
        /// </value>
        [DataMember]
        public PositioningGroup PredipGroup { get; set; }

        /// <summary>
        /// Gets or sets the positioning group of the predip mix solutions in auto dilution.
        /// </summary>
        /// <value>
        /// The positioning group of the predip mix solutions.
        /// </value>
        [DataMember]
        public PositioningGroup PredipMixSolutionGroup { get; set; }

        /// <summary>
        /// In the base class the getter always returns false and the setter discards the value. A
        /// stored value only survives a read and write if the derived command overrides this
        /// member. The same applies to every member below that has an empty setter.
        /// </summary>
        [DataMember]
        public virtual bool IsSolutionVariable { get => false; set { } }

        /// <summary>
        /// Base behaviour is a constant false. Only an override keeps the flanking-variable flag
        /// from the file.
        /// </summary>
        [DataMember]
        public virtual bool IsSolutionFlankingVariable { get => false; set { } }

        /// <summary>
        /// The base class always writes an empty string and ignores any stored name. Derived
        /// commands that hold a solution must override this member.
        /// </summary>
        [DataMember]
        public virtual string SolutionName { get => ""; set { } }

        /// <summary>
        /// As with SolutionName, the base class reports an empty string and drops the value read
        /// from the file.
        /// </summary>
        [DataMember]
        public virtual string SolutionNameFlanking { get => ""; set { } }

        /// <summary>
        /// Base behaviour is a constant false with a discarding setter.
        /// </summary>
        [DataMember]
        public virtual bool IsFlankingContactTimeVariable { get => false; set { } }

        /// <summary>
        /// Unlike the flag above, this is an auto-property, so the base class keeps whatever value
        /// is read.
        /// </summary>
        [DataMember]
        public virtual int FlankingContactTime { get; set; }

        /// <summary>
        /// Base behaviour is a constant false. Concentration itself is stored per channel in the
        /// cycle data, not here.
        /// </summary>
        [DataMember]
        public virtual bool IsConcentrationVariable { get => false; set { } }

        /// <summary>
        /// Base behaviour is a constant false with a discarding setter.
        /// </summary>
        [DataMember]
        public virtual bool IsDilutionVariable { get => false; set { } }

        /// <summary>
        /// A null value means no dilution was stored. Zero is kept as a real value.
        /// </summary>
        [DataMember]
        public virtual double? Dilution { get; set; }

        /// <summary>
        /// Base behaviour is a constant false with a discarding setter.
        /// </summary>
        [DataMember]
        public virtual bool IsMolecularWeightVariable { get => false; set { } }

        /// <summary>
        /// This member is stored under the element name "Fraction". Changing that name, rather than
        /// the property name, would stop older files from loading this value.
        /// </summary>
        [DataMember(Name = "Fraction")]
        public virtual int MixFraction { get; set; }

        /// <summary>
        /// This is an auto-property, so the base class keeps the stored value.
        /// </summary>
        [DataMember]
        public virtual int StabilizationPeriod { get; set; }

        /// <summary>
        /// Base behaviour is a constant false. The stabilization period above is kept even when
        /// this flag reads false.
        /// </summary>
        [DataMember]
        public virtual bool IsStabilizationPeriod { get => false; set { } }

        /// <summary>
        /// This is an auto-property, so the base class keeps the stored value.
        /// </summary>
        [DataMember]
        public virtual int FlowRate { get; set; }

        /// <summary>
        /// Base behaviour is a constant false with a discarding setter.
        /// </summary>
        [DataMember]
        public virtual bool IsFlowRateVariable { get => false; set { } }

        /// <summary>
        /// This is an auto-property, so the base class keeps the stored value.
        /// </summary>
        [DataMember]
        public virtual int DissociationTime { get; set; }

        /// <summary>
        /// Unlike the other variable flags, this one is an auto-property in the base class, so its
        /// stored value is kept even without an override.
        /// </summary>
        [DataMember]
        public virtual bool IsDissociationTimeVariable { get; set; }

        /// <summary>
        /// This is an auto-property, so the base class keeps the stored value.
        /// </summary>
        [DataMember]
        public virtual int ContactTime { get; set; }

        /// <summary>
        /// Base behaviour is a constant false with a discarding setter.
        /// </summary>
        [DataMember]
        public virtual bool IsContactTimeVariable { get => false; set { } }

        /// <summary>
        /// This is a double, while the other times here are int, so fractional wait times survive a
        /// read and write.
        /// </summary>
        [DataMember]
        public virtual double WaitTime { get; set; }

        /// <summary>
        /// Base behaviour is a constant false with a discarding setter.
        /// </summary>
        [DataMember]
        public virtual bool IsWaitTimeVariable { get => false; set { } }

        /// <summary>
        /// This is an auto-property, so the stored value is kept.
        /// </summary>
        [DataMember]
        public virtual bool UsePredipPosition { get; set; }

        /// <summary>
        /// This is an auto-property, so the stored value is kept.
        /// </summary>
        [DataMember]
        public virtual bool UsePredipMixSolutionPosition { get; set; }

        /// <summary>
        /// Base behaviour is a constant false with a discarding setter.
        /// </summary>
        [DataMember]
        public virtual bool IsHighViscosity { get => false; set { } }

        /// <summary>
        /// This is an auto-property, so the stored value is kept.
        /// </summary>
        [DataMember]
        public virtual int MixWellVolume { get; set; }

        /// <summary>
        /// This is an auto-property, so the stored value is kept.
        /// </summary>
        [DataMember]
        public virtual bool PreWash { get; set; }

        #endregion Properties
    }

    #endregion BaseCommand

    #region ChannelSelection

    /// <summary>
    /// Class for the channel selection
    /// </summary>
    [DataContract]
    public class ChannelSelection
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is using channel.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is using channel; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsChannelUsed { get; set; }

        /// <summary>
        /// Gets or sets the channel number.
        /// </summary>
        /// <value>
        /// The channel number.
        /// </value>
        [DataMember]
        public int ChannelNumber { get; set; }

        #endregion Properties
    }

    #endregion ChannelSelection

    #region CommandPositionRow

    /// <summary>
    /// Holds the values of one command channel position data row.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandChannelCycleDataMapped : ICommandChannelCycleData
    {
        #region Properties

        /// <summary>
        /// Gets or sets the instance of the backing dynamic mapped serializable object.
        /// </summary>
        /// <value>
        /// The instance of the backing dynamic mapped serializable object.
        /// </value>
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        /// <summary>
        /// Gets or sets the solution post suffix, which is used for the mix post fix in dilutiontable creation.
        /// </summary>
        /// <value>
        /// The solution post suffix, which is used for the mix post fix in dilution table creation.
        /// </value>
        [DataMember]
        public string SolutionPostSuffix { get; set; }

        /// <summary>
        /// Gets or sets the solution prefix, which is used for the mix pre fix in dilution table creation.
        /// </summary>
        /// <value>
        /// The solution prefix, which is used for the mix pre fix in dilution table creation.
        /// </value>
        [DataMember]
        public string SolutionPrefix { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the channel is used.
        /// </summary>
        /// <value>Is channel used</value>
        [DataMember]
        public bool IsChannelUsed { get; set; }

        /// <summary>
        /// Gets or sets the command of the command position row.
        /// </summary>
        /// <value>Command of the command position row</value>
        [DataMember]
        public BaseCommand Command { get; set; }

        /// <summary>
        /// Gets or sets the solution position of the command position row.
        /// </summary>
        /// <value>Solution position of the command position row</value>
        [DataMember]
        public InjectPosition SolutionPosition { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Holds the values of one command channel position data row.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandChannelCycleDataMappedSingleCycleKinetics : ICommandChannelCycleData
    {
        #region Properties

        /// <summary>
        /// Gets or sets the instance of the backing dynamic mapped serializable object.
        /// </summary>
        /// <value>
        /// The instance of the backing dynamic mapped serializable object.
        /// </value>
        [DataMember]
        public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the channel is used.
        /// </summary>
        /// <value>Is channel used</value>
        [DataMember]
        public bool IsChannelUsed { get; set; }

        /// <summary>
        /// Gets or sets the command of the command position row.
        /// </summary>
        /// <value>Command of the command position row</value>
        [DataMember]
        public BaseCommand Command { get; set; }

        /// <summary>
        /// Gets or sets the solution position of the command position row.
        /// </summary>
        /// <value>Solution position of the command position row</value>
        [DataMember]
        public InjectPosition SolutionPosition { get; set; }

        /// <summary>
        /// Gets or sets the concentration.
        /// </summary>
        /// <value>
        /// The concentration.
        /// </value>
        [DataMember]
        public virtual double? Concentration { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Holds the values of one command channel position data row.
    /// </summary>
    [DataContract]
    public class CommandChannelCycleData: ICommandChannelCycleData
    {
        #region Properties
        
        /// <summary>
        /// Gets or sets the custom variable values.
        /// </summary>
        /// <value>
        /// The custom variable values.
        /// </value>
        [DataMember]
        public List<Commands.CustomVariable> CustomVariableValues { get; set; }

        /// <summary>
        /// Gets or sets the channel number.
        /// </summary>
        /// <value>The number.</value>
        [DataMember]
        public int ChannelNumber { get; set; }

        /// <summary>
        /// Gets or sets the command of the command position row.
        /// </summary>
        /// <value>Command of the command position row</value>
        [DataMember]
        public BaseCommand Command { get; set; }

        /// <summary>
        /// Gets or sets the solution position of the command position row.
        /// </summary>
        /// <value>Solution position of the command position row</value>
        [DataMember]
        public InjectPosition SolutionPosition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the channel is used.
        /// </summary>
        /// <value>Is channel used</value>
        [DataMember]
        public bool IsChannelUsed { get; set; }

        /// <summary>
        /// Gets or sets the name of the solution.
        /// </summary>
        /// <value>
        /// The name of the solution.
        /// </value>
        [DataMember]
        public string SolutionName { get; set; }

        /// <summary>
        /// Gets or sets the concentration.
        /// </summary>
        /// <value>
        /// The concentration.
        /// </value>
        [DataMember]
        public double? Concentration { get; set; }

        /// <summary>
        /// Gets or sets the dilution factor.
        /// </summary>
        /// <value>
        /// The dilution factor.
        /// </value>
        [DataMember]
        public double? Dilution { get; set; }

        /// <summary>
        /// Gets or sets the molecular weight.
        /// </summary>
        /// <value>
        /// The molecular weight.
        /// </value>
        [DataMember]
        public double? MolecularWeight { get; set; }

        #endregion Properties
    }

    #endregion ICommandChannelCycleData

    #region CommandRowCycleData

    /// <summary>
    /// Holds the values of one command position row with corresponding channels.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandPositionRowMapped))]
    [KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
    public class CommandCycleData
    {
        #region Properties

        /// <summary>
        /// Gets or sets the child command cycle data list.
        /// </summary>
        /// <value>
        /// Child command cycle data list
        /// </value>
        [DataMember]
        public List<CommandCycleData> ChildCommandCycleDataList { get; set; }

        /// <summary>
        /// Gets or sets the command position rows.
        /// </summary>
        /// <value>
        /// The command position rows.
        /// </value>
        [DataMember]
        public List<ICommandPositionRow> PositionRows { get; set; }

        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        /// <value>The command.</value>
        [DataMember]
        public BaseCommand Command { get; set; }

        #endregion Properties
    }

    #endregion CommandRowCycleData

    #region CommandPositionRow

    /// <summary>
    /// Holds the values of one command position row.
    /// </summary>
    [DataContract(Name = "CommandPositionRowEntity")]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandPositionRow: ICommandPositionRow
    {
        #region Properties

        /// <summary>
        /// Gets or sets the channels.
        /// </summary>
        /// <value>The channels.</value>
        [DataMember]
        public List<ICommandChannelCycleData> Channels { get; set; }

        /// <summary>
        /// Gets or sets the type of the position row.
        /// </summary>
        /// <value>
        /// The type of the position row.
        /// </value>
        [DataMember]
        public PositionRowType PositionRowType { get; set; }

        /// <summary>
        /// Gets or sets the inject number.
        /// </summary>
        /// <value>
        /// The inject number.
        /// </value>
        [DataMember]
        public int InjectNumber { get; set; }

        /// <summary>
        /// Gets or sets the position id.
        /// </summary>
        /// <value>
        /// The position id.
        /// </value>
        [DataMember]
        public int PositionId { get; set; }

        /// <summary>
        /// Gets or sets the contact time.
        /// </summary>
        /// <value>
        /// The contact time.
        /// </value>
        [DataMember]
        public int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets the mix fraction.
        /// </summary>
        /// <value>
        /// The mix fraction.
        /// </value>
        [DataMember]
        public int MixFraction { get; set; }

        /// <summary>
        /// Gets or sets the flow rate.
        /// </summary>
        /// <value>
        /// The flow rate.
        /// </value>
        [DataMember]
        public int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets the dissociation time.
        /// </summary>
        /// <value>
        /// The dissociation time.
        /// </value>
        [DataMember]
        public int DissociationTime { get; set; }

        /// <summary>
        /// Gets or sets the incubation time.
        /// </summary>
        /// <value>
        /// The incubation time.
        /// </value>
        [DataMember]
        public int IncubationTime { get; set; }

        /// <summary>
        /// Gets or sets the position volume of unit uL.
        /// </summary>
        /// <value>
        /// The position volume.
        /// </value>
        [DataMember]
        public double DepositionVolume { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [position locked
        /// because of GxP or user authorization].
        /// </summary>
        /// <value>
        ///   <c>true</c> if position is locked; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool PositionLocked { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the position is an imported position or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if position is imported position; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsImportedPosition { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Holds the values of one command position row which should be dynamically mapped to differnet Business Entity versions.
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
        #region Properties

        /// <summary>
        /// Gets or sets the instance of the backing dynamic mapped serializable object.
        /// </summary>
        /// <value>
        /// The instance of the backing dynamic mapped serializable object.
        /// </value>
        [DataMember]
        public ICommandPositionRow CommandPositionRowBackingObject { get; set; }

        /// <summary>
        /// Gets or sets the channels.
        /// </summary>
        /// <value>The channels.</value>
        [DataMember]
        public List<ICommandChannelCycleData> Channels { get; set; }

        /// <summary>
        /// Gets or sets the type of the position row.
        /// </summary>
        /// <value>
        /// The type of the position row.
        /// </value>
        [DataMember]
        public PositionRowType PositionRowType { get; set; }

        /// <summary>
        /// Gets or sets the inject number.
        /// </summary>
        /// <value>
        /// The inject number.
        /// </value>
        [DataMember]
        public int InjectNumber { get; set; }

        /// <summary>
        /// Gets or sets the position id.
        /// </summary>
        /// <value>
        /// The position id.
        /// </value>
        [DataMember]
        public int PositionId { get; set; }

        /// <summary>
        /// Gets or sets the contact time.
        /// </summary>
        /// <value>
        /// The contact time.
        /// </value>
        [DataMember]
        public int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets the mix fraction.
        /// </summary>
        /// <value>
        /// The mix fraction.
        /// </value>
        [DataMember]
        public int MixFraction { get; set; }

        /// <summary>
        /// Gets or sets the flow rate.
        /// </summary>
        /// <value>
        /// The flow rate.
        /// </value>
        [DataMember]
        public int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets the dissociation time.
        /// </summary>
        /// <value>
        /// The dissociation time.
        /// </value>
        [DataMember]
        public int DissociationTime { get; set; }

        /// <summary>
        /// Gets or sets the incubation time.
        /// </summary>
        /// <value>
        /// The incubation time.
        /// </value>
        [DataMember]
        public int IncubationTime { get; set; }

        /// <summary>
        /// Gets or sets the position volume of unit uL.
        /// </summary>
        /// <value>
        /// The position volume.
        /// </value>
        [DataMember]
        public double DepositionVolume { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [position locked
        /// because of GxP or user authorization].
        /// </summary>
        /// <value>
        ///   <c>true</c> if position is locked; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool PositionLocked { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the position is an imported position or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if position is imported position; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsImportedPosition { get; set; }

        #endregion Properties
    }

    /// <summary>
    /// Holds the values of one command position row which should be dynamically mapped to differnet Business Entity versions.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandPositionRowMapped))]
    [KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandPositionRowMappedSingleCycleKinetics : ICommandPositionRow
    {
        #region Properties

        /// <summary>
        /// Gets or sets the instance of the backing dynamic mapped serializable object.
        /// </summary>
        /// <value>
        /// The instance of the backing dynamic mapped serializable object.
        /// </value>
        [DataMember]
        public ICommandPositionRow CommandPositionRowBackingObject { get; set; }

        /// <summary>
        /// Gets or sets the channels.
        /// </summary>
        /// <value>The channels.</value>
        [DataMember]
        public List<ICommandChannelCycleData> Channels { get; set; }

        /// <summary>
        /// Gets or sets the type of the position row.
        /// </summary>
        /// <value>
        /// The type of the position row.
        /// </value>
        [DataMember]
        public PositionRowType PositionRowType { get; set; }

        /// <summary>
        /// Gets or sets the inject number.
        /// </summary>
        /// <value>
        /// The inject number.
        /// </value>
        [DataMember]
        public int InjectNumber { get; set; }

        /// <summary>
        /// Gets or sets the position id.
        /// </summary>
        /// <value>
        /// The position id.
        /// </value>
        [DataMember]
        public int PositionId { get; set; }

        /// <summary>
        /// Gets or sets the contact time.
        /// </summary>
        /// <value>
        /// The contact time.
        /// </value>
        [DataMember]
        public int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets the mix fraction.
        /// </summary>
        /// <value>
        /// The mix fraction.
        /// </value>
        [DataMember]
        public int MixFraction { get; set; }

        /// <summary>
        /// Gets or sets the flow rate.
        /// </summary>
        /// <value>
        /// The flow rate.
        /// </value>
        [DataMember]
        public int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets the dissociation time.
        /// </summary>
        /// <value>
        /// The dissociation time.
        /// </value>
        [DataMember]
        public int DissociationTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [position locked
        /// because of GxP or user authorization].
        /// </summary>
        /// <value>
        ///   <c>true</c> if position is locked; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool PositionLocked { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the position is an imported position or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if position is imported position; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsImportedPosition { get; set; }

        #endregion Properties
    }

    #endregion CommandPositionRow

    #region ConcentrationUnitSetting

    /// <summary>
    /// The concentration unit setting entity.
    /// </summary>
    [DataContract]
    public class ConcentrationUnitSetting
    {
        #region Properties

        /// <summary>
        /// Gets or sets the type of the command.
        /// </summary>
        /// <value>
        /// The type of the command.
        /// </value>
        [DataMember]
        public CommandType CommandType { get; set; }

        /// <summary>
        /// Gets or sets the type of the concentration unit which is managed for a command type.
        /// </summary>
        /// <value>
        /// The type of the concentration unit which is managed for a command type.
        /// </value>
        [DataMember]
        public ConcentrationUnit ConcentrationUnitType { get; set; }

        #endregion Properties
    }

    #endregion ConcentrationUnitSetting

    #region ControlTypeSolution

    /// <summary>
    /// Class for reference solution of control type
    /// </summary>
    [DataContract]
    public class ControlTypeSolution
    {
        #region Properties

        /// <summary>
        /// Gets or sets the solution.
        /// </summary>
        /// <value>
        /// The solution.
        /// </value>
        [DataMember]
        public string Solution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [GXP locked].
        /// </summary>
        /// <value>
        /// <c>true</c> if [GXP locked]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool GxPLocked { get; set; }

        /// <summary>
        /// Gets or sets the type of the control.
        /// </summary>
        /// <value>
        /// The type of the control.
        /// </value>
        [DataMember]
        public MethodRunInjectionControlType ControlType { get; set; }

        #endregion Properties
    }

    #endregion ControlTypeSolution

    #region CycleDataRow

    /// <summary>
    /// The row of CycleData for one cycle.
    /// </summary>
    [DataContract]
    public class CycleDataRow
    {
        /// <summary>
        /// Gets or sets the command cycle data list.
        /// </summary>
        /// <value>
        /// The command cycle data list.
        /// </value>
        [DataMember]
        public List<CommandCycleData> CommandCycleDataList { get; set; }

        /// <summary>
        /// Gets or sets the cycle instances.
        /// </summary>
        /// <value>
        /// The cycle instances.
        /// </value>
        [DataMember]
        public List<CycleInstance> CycleInstances { get; set; }
    }

    #endregion CycleDataRow

    #region CycleData

    /// <summary>
    /// AssayDataRow for one cycle.
    /// </summary>
    [DataContract(Name = "AssayStepCycleRunList")]
    public class CycleInstance
    {
        /// <summary>
        /// This identifies the instance within its cycle data row.
        /// </summary>
        [DataMember]
        public int InstanceId { get; set; }

        /// <summary>
        /// This points back to a row whose CycleInstances list can hold this same instance. A
        /// serializer that walks the object graph follows both directions.
        /// </summary>
        [DataMember]
        public CycleDataRow CycleDataRow { get; set; }

        /// <summary>
        /// This is stored as a string. A missing element reads back as null.
        /// </summary>
        [DataMember]
        public string AssayStepId { get; set; }
    }

    #endregion CycleData

    /// <summary>
    /// A cycle template.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Immobilization.ImmobilizationCycleTemplate))]
    public class CycleTemplate
    {
        #region Constants

        /// <summary>
        /// These protected constants are not DataMembers and are never written to method files.
        /// They are compiled into derived templates, so changing a value changes the keys those
        /// templates use.
        /// </summary>
        protected const string AprogKey = "Aprog";
        /// <summary>
        /// This is not serialized and is shared with derived templates such as
        /// ImmobilizationCycleTemplate.
        /// </summary>
        protected const string DefaultModeRowKey = "DefaultModeRow";
        /// <summary>
        /// This is not serialized and is shared with derived templates.
        /// </summary>
        protected const string ModeOneHertzKey = "ModeOneHertz";
        /// <summary>
        /// This is not serialized and is shared with derived templates.
        /// </summary>
        protected const string ModeTenHertzKey = "ModeTenHertz";
        /// <summary>
        /// This is not serialized and is shared with derived templates.
        /// </summary>
        protected const string ModeFortyHertzKey = "ModeFortyHertz";

        #endregion Constants

        #region Properties

        /// <summary>
        /// Gets or sets the ordered list of commands.
        /// </summary>
        /// <value>
        /// The command list.
        /// </value>
        [DataMember]
        public List<BaseCommand> CommandList { get; set; }
        #endregion Properties
    }

    #region FlowPathValue

    /// <summary>
    /// Holds the values of one flow path value.
    /// </summary>
    [DataContract]
    public class FlowPathValue
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowPathValue"/> class.
        /// </summary>
        /// <param name="flowCellsInOrder">The flow cells in order.</param>
        public FlowPathValue(int[] flowCellsInOrder)
        {
            // The caller's array is stored as given, so later changes to that array show through
            // this property. DataContractSerializer bypasses this constructor on read and fills
            // FlowCellsInOrder directly. The property is null if the file has no such element.
            this.FlowCellsInOrder = flowCellsInOrder;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the flow cells in order.
        /// </summary>
        /// <value>
        /// The flow cells in order.
        /// </value>
        [DataMember]
        public int[] FlowCellsInOrder { get; set; }

        #endregion Properties
    }

    #endregion FlowPathValue
}
