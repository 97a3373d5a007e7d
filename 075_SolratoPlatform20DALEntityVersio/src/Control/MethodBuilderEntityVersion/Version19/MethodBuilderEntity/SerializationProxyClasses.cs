/*
 * Defines the data-contract classes that make up a stored method. A Method holds assay steps,
 * flow-cell and channel choices, control solutions and display settings. Cycle data forms a tree
 * of CommandCycleData nodes; each node holds position rows, and each row holds per-channel
 * entries. Rows and channel entries are stored through interfaces, so KnownType attributes name
 * the concrete classes the serializer may find in those slots. The "Mapped" variants wrap a
 * backing object of the same interface alongside their own values, and because they implement that
 * interface they can also nest inside one another.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity
{
    /// <summary>
    /// These KnownType entries let the serializer handle any of the three channel classes in the
    /// interface-typed backing object; a new implementation must be listed here as well, or it
    /// cannot pass through that member.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    public class CommandChannelCycleDataMapped: ICommandChannelCycleData
    {
        /// <summary>
        /// The backing object has the same interface type, so this wrapper can hold a plain
        /// CommandChannelCycleData or another wrapper.
        /// </summary>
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
	/// Uses the same known types and backing object as CommandChannelCycleDataMapped, but stores a
	/// concentration in place of the solution suffix. Concentration is virtual, so a subclass can
	/// change how it is stored.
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
	/// The plain channel entry: it holds its values directly rather than through a backing object,
	/// and adds per-channel custom variable values, solution name, dilution and molecular weight.
	/// It carries no KnownType attributes of its own.
	/// </summary>
	[DataContract]
    public class CommandChannelCycleData : ICommandChannelCycleData
    {
        [DataMember]
        public List<CustomVariable> CustomVariableValues { get; set; }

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
        /// Concentration, Dilution and MolecularWeight are nullable, so an unset value stays null
        /// rather than zero.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public double? Dilution { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }
    }

    /// <summary>
    /// One node per command in a cycle. ChildCommandCycleDataList lets nodes nest into a tree, and
    /// because PositionRows is interface-typed, the three row classes are declared as known types.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandPositionRow))]
    [KnownType(typeof(CommandPositionRowMapped))]
    [KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
    public class CommandCycleData
    {
        [DataMember]
        public List<CommandCycleData> ChildCommandCycleDataList { get; set; }

        [DataMember]
        public List<ICommandPositionRow> PositionRows { get; set; }

        [DataMember]
        public BaseCommand Command { get; set; }
    }

    /// <summary>
    /// Stored under the contract name "CommandPositionRowEntity", so that name stays fixed in
    /// existing data even if the class is renamed. The known types cover the channel classes that
    /// can fill the interface-typed Channels list.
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
    /// Lists both row and channel classes as known types because it holds an interface-typed
    /// backing row and an interface-typed channel list. Its row fields mirror CommandPositionRow,
    /// so a field added to one row class is absent from the others until it is added there too.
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
        /// <summary>
        /// The backing row can be any of the three row classes, including another mapped row.
        /// </summary>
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

    /// <summary>
    /// Has the same layout and known types as CommandPositionRowMapped; in stored data, only the
    /// contract type name tells the two apart.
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

    /// <summary>
    /// Pairs a command type with the concentration unit chosen for it; Method keeps a list of these
    /// next to its single ConcentrationUnit.
    /// </summary>
    [DataContract]
    public class ConcentrationUnitSetting
    {
        [DataMember]
        public CommandType CommandType { get; set; }

        [DataMember]
        public ConcentrationUnit ConcentrationUnitType { get; set; }
    }

    /// <summary>
    /// Links a solution name to a control type and a GxP lock flag.
    /// </summary>
    [DataContract]
    public class ControlTypeSolution
    {
        [DataMember]
		public string Solution { get; set; }

		[DataMember]
		public bool GxPLocked { get; set; }

        [DataMember]
        public MethodRunInjectionControlType ControlType { get; set; }
    }

    /// <summary>
    /// CycleDataRow and CycleInstance refer to each other: a row lists its instances, and each
    /// instance points back to a row.
    /// </summary>
    [DataContract]
    public class CycleDataRow
    {
        [DataMember]
        public List<CommandCycleData> CommandCycleDataList { get; set; }

        [DataMember]
        public List<CycleInstance> CycleInstances { get; set; }
    }

    /// <summary>
    /// Stored under the contract name "AssayStepCycleRunList". An instance ties an id and an assay
    /// step id string to its row.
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
    /// Lists ImmobilizationCycleTemplate as a known type, so the derived template can be stored
    /// where a CycleTemplate is declared.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ImmobilizationCycleTemplate))]
    public class CycleTemplate
    {
		/// <summary>
		/// These constants are not data members, so they are never stored; because they are
		/// protected, derived templates can see them.
		/// </summary>
		protected const string AprogKey = "Aprog";
		protected const string DefaultModeRowKey = "DefaultModeRow";
		protected const string ModeOneHertzKey = "ModeOneHertz";
		protected const string ModeTenHertzKey = "ModeTenHertz";
		protected const string ModeFortyHertzKey = "ModeFortyHertz";

		[DataMember]
        public List<BaseCommand> CommandList { get; set; }
    }

    [DataContract]
    public class FlowPathValue
    {
        /// <summary>
        /// The data contract serializer does not run constructors, so this one is skipped on
        /// reading and FlowCellsInOrder comes only from the stored data. The array passed in is
        /// kept by reference, so the caller's later changes to it show up here.
        /// </summary>
        public FlowPathValue(int[] flowCellsInOrder)
        {
            this.FlowCellsInOrder = flowCellsInOrder;
        }

        [DataMember]
        public int[] FlowCellsInOrder { get; set; }
    }
    
    [DataContract]
    [KnownType(typeof(ImmobilizationMethod))]
    public class Method
    {
        /// <summary>
        /// These fields back the two properties that contain logic; they are not data members
        /// themselves, so only the properties are stored.
        /// </summary>
        private CycleRunListSettings _cycleRunListSettings;
        private ListSortDirection _positionSortOrder;

        [DataMember]
        public AssayStepCollection AssaySteps { get; set; }

        [DataMember]
        public List<int> ReferenceFlowCells { get; set; }

        [DataMember]
        public List<int> UseFlowCells { get; set; }

        [DataMember]
        public string RunningBuffer { get; set; }

        [DataMember]
        public bool IsGxPLockedChannels { get; set; }

        [DataMember]
        public int DataCollectionRate { get; set; }

        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; }

        [DataMember]
		public ConcentrationUnit ConcentrationUnit { get; set; }

        [DataMember]
        public PositioningSettings PositioningSettings { get; set; }

        /// <summary>
        /// The getter never returns null: on the first read, or after null has been set, it creates
        /// an empty CycleRunListSettings and keeps it. As a result, reading this property during
        /// serialization stores an empty settings object rather than nothing.
        /// </summary>
        [DataMember]
        public CycleRunListSettings CycleRunListSettings
        {
        	get { return _cycleRunListSettings ?? (_cycleRunListSettings = new CycleRunListSettings()); }
			set { _cycleRunListSettings = value; }
        }

        [DataMember]
        public PositioningVial CustomReagentFlaskContent { get; set; }
		
		[DataMember]
        public List<ControlTypeSolution> ControlTypeSolutions { get; set; }

		[DataMember]
		public List<string> PositiveControls { get; set; }

		[DataMember]
		public List<string> NegativeControls { get; set; }

        [DataMember]
        public List<string> BlankControls { get; set; }

        /// <summary>
        /// IsRequired = false lets data without this member be read; in that case the value stays
        /// as OnDeserializing set it.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ListSortDirection PositionSortOrder
        {
            get { return _positionSortOrder; }
            set { _positionSortOrder = value; }
        }

        [DataMember]
        public TotalVolumeGridSortOrder TotalVolumeGridSortOrder { get; set; }

        [DataMember]
        public List<ConcentrationUnitSetting> ConcentrationUnitSettings { get; set; }

        /// <summary>
        /// Runs before the members are read. The data contract serializer runs neither constructors
        /// nor field initializers, so this callback is where the default is set; without it, a
        /// missing PositionSortOrder would read as Ascending, the enum's zero value. For example,
        /// data with no PositionSortOrder yields Descending, while data that holds Ascending
        /// overwrites the default.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext c)
        {
            PositionSortOrder = ListSortDirection.Descending;
        }
    }
}
