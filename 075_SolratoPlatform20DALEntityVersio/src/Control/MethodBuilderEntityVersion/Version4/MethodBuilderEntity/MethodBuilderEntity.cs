/*
 * Declares the data contracts that a DataContractSerializer reads and writes for a version 4
 * method builder entity: the method and its settings, cycle data, position rows, per-channel cycle
 * data, immobilization types, run list settings and one command. Data nests from CycleDataRow
 * through CommandCycleData into ICommandPositionRow rows, and each row holds a list of
 * ICommandChannelCycleData channels. The Mapped variants also carry a backing object of the same
 * interface. Many members are typed as an interface or as BaseCommand, so the KnownType lists name
 * the concrete classes the serializer may resolve there. Besides plain properties, the only logic
 * is a lazily created settings object and a default for the sort order set during deserialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity
{
    /// <summary>
    /// The serializer can only rebuild a concrete type for the interface-typed backing object or
    /// the BaseCommand-typed Command if that type is named in this list. A stored payload with an
    /// unlisted subtype makes the read fail.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(GeneralCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(WashCommand))]
    public class CommandChannelCycleDataMappedSingleCycleKinetics : ICommandChannelCycleData
    {
        /// <summary>
        /// The backing object is typed as the interface, so it may hold another channel entry of
        /// any known type, including another mapped one. The serializer writes it as a nested
        /// object.
        /// </summary>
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

    [DataContract]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(WashCommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(GeneralCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    public class CommandChannelCycleData : ICommandChannelCycleData
    {
        /// <summary>
        /// The setter is private and nothing here fills the list, so it stays null unless
        /// deserialization assigns it. The serializer can use the private setter; other callers can
        /// only change the list's contents.
        /// </summary>
        [DataMember]
        public List<CustomVariable> CustomVariableValues { get; private set; }
        /// <summary>
        /// Plain int that this code neither checks nor fills. Any value read from stored data is
        /// kept as it is.
        /// </summary>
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
        /// <summary>
        /// The nullable doubles Concentration, Dilution and MolecularWeight let stored data leave a
        /// value out. A missing element reads back as null rather than 0.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }
        [DataMember]
        public double? Dilution { get; set; }
        [DataMember]
        public double? MolecularWeight { get; set; }
    }

    /// <summary>
    /// One command together with the position rows it runs over. The rows are typed as
    /// ICommandPositionRow, so both row classes are listed as known types.
    /// </summary>
    [DataContract]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(WashCommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(GeneralCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandPositionRowMapped))]
    public class CommandCycleData
    {
        [DataMember]
        public List<ICommandPositionRow> PositionRows { get; set; }

        [DataMember]
        public BaseCommand Command { get; set; }
    }

    /// <summary>
    /// Name fixes the stored contract name as "CommandPositionRowEntity" rather than the class
    /// name. Changing either Name or the namespace would stop existing data from matching this
    /// type.
    /// </summary>
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    [DataContract(Name = "CommandPositionRowEntity")]
    public class CommandPositionRow : ICommandPositionRow
    {
        /// <summary>
        /// Each entry may be any of the three listed channel classes, and the serializer records
        /// which one was written so it can rebuild it.
        /// </summary>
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
    }

    /// <summary>
    /// Repeats every row field of CommandPositionRow and adds a backing row typed as the interface.
    /// Both the copy and the backing row are written, so the two can hold different values.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    [KnownType(typeof(CommandPositionRow))]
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
    }

    /// <summary>
    /// CycleDataRow and CycleInstance can point at each other. DataContractSerializer does not
    /// preserve references by default, so a row whose instance points back to that same row forms a
    /// cycle and cannot be written. Only tree-shaped graphs serialize unless references are
    /// preserved.
    /// </summary>
    [DataContract]
    public class CycleDataRow
    {
        [DataMember]
        public List<CommandCycleData> CommandCycleDataList { get; set; }
        // ReSharper disable once MemberCanBePrivate.Global
        [DataMember]
        public List<CycleInstance> CycleInstances { get; set; }
    }

    /// <summary>
    /// The contract is stored under the name "AssayStepCycleRunList", not CycleInstance. That
    /// stored name has to stay as it is for existing data to load.
    /// </summary>
    [DataContract(Name = "AssayStepCycleRunList")]
    public class CycleInstance
    {
        [DataMember]
        public int InstanceId { get; set; }
        [DataMember]
        public CycleDataRow CycleDataRow { get; set; }
        [DataMember]
        public string AssayStepId { get; set; }
    }

    /// <summary>
    /// This list extends the command types of the channel and row classes with AbaCommand and the
    /// three immobilization commands. That lets CommandList hold those subtypes.
    /// </summary>
    [DataContract]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(WaitCommand))]
    [KnownType(typeof(WashCommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(GeneralCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    [KnownType(typeof(AbaCommand))]
    [KnownType(typeof(BaseImmobilizationCommand))]
    [KnownType(typeof(InjectImmobilizationCommand))]
    [KnownType(typeof(WashImmobilizationCommand))]
    public class CycleTemplate
    {
        /// <summary>
        /// These constants are not data members, so they never appear in serialized output. Derived
        /// templates can read them as keys.
        /// </summary>
        protected const string AprogKey = "Aprog";
        protected const string DefaultModeRowKey = "DefaultModeRow";
        protected const string ModeOneHertzKey = "ModeOneHertz";
        protected const string ModeTenHertzKey = "ModeTenHertz";

        /// <summary>
        /// The setter is protected, so only derived templates and the serializer assign the list.
        /// It is null until one of them does.
        /// </summary>
        [DataMember]
        public List<BaseCommand> CommandList { get; protected set; }
    }

    /// <summary>
    /// EmptyPositioningVial is listed so CustomReagentFlaskContent, typed as PositioningVial, can
    /// hold and round-trip that subtype.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EmptyPositioningVial))]
    public class Method
    {
        private CycleRunListSettings _cycleRunListSettings;
        [DataMember]
        public AssayStepCollection AssaySteps { get; set; }
        [DataMember]
        public string RunningBuffer { get; set; }
        [DataMember] 
        public int DataCollectionRate { get; set; }
        [DataMember]
        public bool TrayTemperatureFixed { get; set; }
        [DataMember]
        public int TrayTemperature { get; set; }
        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; }

        [DataMember]
        public ConcentrationUnitType ConcentrationUnit { get; set; }

        [DataMember]
        public PositioningSettings PositioningSettings { get; set; }
        [DataMember]
        public CycleRunListSettings CycleRunListSettings
        {
            // The getter never returns null. If no settings were assigned, or null was assigned,
            // the first read creates an empty CycleRunListSettings and keeps it, and serializing
            // then writes that empty object.
            get { return _cycleRunListSettings ?? (_cycleRunListSettings = new CycleRunListSettings()); }
            set { _cycleRunListSettings = value; }
        }

        [DataMember]
        public PositioningVial CustomReagentFlaskContent { get; set; }

        [DataMember]
        public List<string> PositiveControls { get; set; }
        [DataMember]
        public List<string> NegativeControls { get; set; }
        [DataMember]
        public List<string> BlankControls { get; set; }

        private ListSortDirection _positionSortOrder;

        /// <summary>
        /// DataContractSerializer runs this callback before it reads any member, and it calls no
        /// constructor. So this is the only place a default can be set for data that lacks the
        /// element. ImmobilizationMethod inherits this callback as well.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext c)
        {
             // Worked example: a stored method without PositionSortOrder reads back as Descending
             // (1). A Method created with new starts with the enum default Ascending (0), because
             // only this callback sets Descending.
             PositionSortOrder = ListSortDirection.Descending;
        }

        //have to have default property for this property - if left away, it is not serialized at all
        /// <summary>
        /// Position sort order for positional columns in runlist
        /// </summary>
        [DataMember(IsRequired = false)]
        public ListSortDirection PositionSortOrder
        {
            get { return _positionSortOrder; }
            set { _positionSortOrder = value; }
        }
    }
}
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// Only the flow cell in use and the shared-ligand flag are added to AssayStep. The property
    /// just passes through to its field, and only the property is a data member.
    /// </summary>
    [DataContract]
    public class AssayStepImmobilization : AssayStep
    {
        private FlowPathSelection _flowCellInUse;
        [DataMember]
        public FlowPathSelection FlowCellInUse
        {
            get { return _flowCellInUse; }
            set { _flowCellInUse = value; }
        }

        [DataMember]
        public bool SetSameLigandForAllChannels { get; set; }
    }

    /// <summary>
    /// Abstract, so stored data always names one of the concrete subclasses. CycleTemplate lists
    /// those subclasses as known types.
    /// </summary>
    [DataContract]
    public abstract class BaseImmobilizationCommand : BaseCommand
    {
        [DataMember]
        public CommandTypeImmobilization CommandImmobilizationType { get; set; }

        [DataMember]
        public virtual string ReportPointDefinition { get; set; }

        /// <summary>
        /// Maps each flow path to a flow cell type. Keys are unique, so a path can map to only one
        /// cell type.
        /// </summary>
        [DataMember]
        public FlowPathFlowCellMapDictionary FlowPathCommandPathMap { get; set; }
    }

    /// <summary>
    /// The collection contract fixes the stored element names Entry, Key and Value.
    /// DataContractSerializer fills the dictionary with Add, so a duplicate key in stored data
    /// throws and the read fails.
    /// </summary>
    [CollectionDataContract(Name = "FlowPathFlowCellMapDictionary", 
                            ItemName = "Entry", KeyName = "Key", ValueName = "Value")]
    public class FlowPathFlowCellMapDictionary
        : Dictionary<FlowPathSelection, FlowCellSelectionType>
    {
    }

    public class ImmobilizationCycleTemplate : CycleTemplate
    {
    }

    /// <summary>
    /// Adds the chip, the custom-mode flag and the analysis temperature to Method. All inherited
    /// members, the lazy settings and the sort order default still apply.
    /// </summary>
    [DataContract]
    public class ImmobilizationMethod : Method
    {
        [DataMember]
        public string StoredChip { get; set; }

        /// <summary>
        /// AnalysisTemperature reads and writes this field directly; the field itself is not a data
        /// member.
        /// </summary>
        private int _analysisTemerature;
        [DataMember]
        public bool IsCustomMode { get; set; }
        [DataMember]
        public int AnalysisTemperature
        {
            get { return _analysisTemerature; }
            set { _analysisTemerature = value; }
        }
    }

    /// <summary>
    /// Each override is marked DataMember here, so its value is written as part of this sealed
    /// class's contract. BaselineReportPoint is declared only on this class.
    /// </summary>
    [DataContract]
    public sealed class InjectImmobilizationCommand : BaseImmobilizationCommand
    {
        [DataMember]
        public override int FlowRate { get; set; }
        [DataMember]
        public override int ContactTime { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }
        [DataMember]
        public override bool IsMix { get; set; }
        [DataMember]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }
        [DataMember]
        public bool BaselineReportPoint { get; set; }
    }

    [DataContract]
    public sealed class WashImmobilizationCommand : BaseImmobilizationCommand
    {
        [DataMember]
        public override string SolutionName { get; set; }
    }
}
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.CycleRunList
{
    /// <summary>
    /// The class has no DataContract attribute, so DataContractSerializer treats it as a plain
    /// type. It writes every public read/write property, both booleans included, and the DataMember
    /// mark does not narrow that.
    /// </summary>
    public class CycleRunListSettings
    {
        public bool ShowAllChannels { get; set; }
        public bool ColumnsManuallyChanged { get; set; }

        [DataMember()]
        public List<ColumnDefinition> ShownColumns { get; set; }
    }

    /// <summary>
    /// Also a plain type without a contract, so both strings are written under their property
    /// names.
    /// </summary>
    public class ColumnDefinition
    {
        public string CommandName { get; set; }
        public string VariableName { get; set; }
    }
}
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class AbaCommand : BaseCommand
    {
        [DataMember]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsSolutionFlankingVariable { get; set; }

        [DataMember]
        public override string SolutionNameFlanking { get; set; }

        /// <summary>
        /// Stored under the element name "PositioningGroup", not the property name. Renaming the
        /// property is safe, but changing Name breaks reading existing data.
        /// </summary>
        [DataMember(Name = "PositioningGroup")]
        public PositioningGroup FlankingSolutionGroup { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }
        [DataMember]
        public override bool IsConcentrationVariable { get; set; }
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }
        /// <summary>
        /// Concentration and MolecularWeight are declared on this class, not overridden, and are
        /// nullable. A value missing from stored data reads back as null.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }
        [DataMember]
        public double? MolecularWeight { get; set; }
        [DataMember]
        public override int ContactTime { get; set; }
        [DataMember]
        public override bool IsFlankingContactTimeVariable { get; set; }
        /// <summary>
        /// Stored as "PreAnalyteContactTime", so existing data keeps loading under that element
        /// name whatever the property is called.
        /// </summary>
        [DataMember(Name = "PreAnalyteContactTime")]
        public override int FlankingContactTime { get; set; }
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }
        [DataMember]
        public override bool UsePredipPosition { get; set; }
    }
}
