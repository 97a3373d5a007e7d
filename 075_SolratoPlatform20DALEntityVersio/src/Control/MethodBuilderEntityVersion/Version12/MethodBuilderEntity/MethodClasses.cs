/*
 * Defines the version 12 method contracts. Method holds assay steps, buffer, channel, temperature,
 * concentration unit, positioning, run list, control solution and sort settings. CycleTemplate
 * holds the command list, while CycleDataRow and CycleInstance tie command cycle data to numbered
 * instances of an assay step. The KnownType lists on CycleTemplate and Method name the derived
 * types the serializer may meet in their members. Method sets PositionSortOrder to Descending
 * before members are read and creates run list settings on first access.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System;
using Positioning = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.CycleRunList;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity
{
    // Version 12 contracts, the same as version 11 (the upgrade to 12 adds only Method.TotalVolumeGridSortOrder).
    [DataContract]
    public class ControlTypeSolution
    {
        /// <summary>
        /// Pairs a solution name with its control type and a GxP lock flag.
        /// </summary>
        [DataMember]
        public string Solution { get; set; }
        [DataMember]
        public bool GxPLocked { get; set; }
        [DataMember]
        public MethodRunInjectionControlType ControlType { get; set; }
    }

    [DataContract]
    public class CycleDataRow
    {
        [DataMember]
        public List<CommandCycleData> CommandCycleDataList { get; set; }
        [DataMember]
        public List<CycleInstance> CycleInstances { get; set; }
    }

    /// <summary>
    /// Stored under the contract name AssayStepCycleRunList, not CycleInstance; that name must stay
    /// as is for stored data to load.
    /// </summary>
    [DataContract(Name = "AssayStepCycleRunList")]
    public class CycleInstance
    {
        [DataMember]
        public int InstanceId { get; set; }
        [DataMember]
        public CycleDataRow CycleDataRow { get; set; }
        /// <summary>
        /// Links the instance to its assay step by id string; nothing here checks that the id
        /// exists.
        /// </summary>
        [DataMember]
        public string AssayStepId { get; set; }
    }

    /// <summary>
    /// Each KnownType lets CommandList hold that command class. A command class absent from this
    /// list cannot be written into or read back from a template.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DualCommand))]
    [KnownType(typeof(DualPartACommand))]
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
        /// Protected constants for derived templates; constants are not data members, so they never
        /// reach stored data.
        /// </summary>
        protected const string AprogKey = "Aprog";
        protected const string DefaultModeRowKey = "DefaultModeRow";
        protected const string ModeOneHertzKey = "ModeOneHertz";
        protected const string ModeTenHertzKey = "ModeTenHertz";
        /// <summary>
        /// The protected setter keeps other code from replacing the list, while the serializer
        /// still assigns it when reading.
        /// </summary>
        [DataMember]
        public List<BaseCommand> CommandList { get; protected set; }
    }

    [DataContract]
    [KnownType(typeof(EmptyPositioningVial))]
    [KnownType(typeof(ImmobilizationMethod))]
    public class Method
    {
        private CycleRunListSettings _cycleRunListSettings;
        [DataMember]
        public AssayStepCollection AssaySteps { get; set; }
        [DataMember]
        public string RunningBuffer { get; set; }
        [DataMember]
        public bool IsGxPLockedChannels { get; set; }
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
            // Creates and keeps an empty settings object on first read, so any reader, including
            // the serializer when writing a Method, never gets null. Setting null only clears the
            // field until the next read creates a new object.
            get { return _cycleRunListSettings ?? (_cycleRunListSettings = new CycleRunListSettings()); }
            set { _cycleRunListSettings = value; }
        }
        [DataMember]
        public Positioning.PositioningVial CustomReagentFlaskContent { get; set; }
        [DataMember]
        public List<ControlTypeSolution> ControlTypeSolutions { get; set; }
        [DataMember]
        public List<string> PositiveControls { get; set; }
        [DataMember]
        public List<string> NegativeControls { get; set; }
        [DataMember]
        public List<string> BlankControls { get; set; }
        /// <summary>
        /// Optional on read, so data written without this member still loads.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ListSortDirection PositionSortOrder { get; set; }
        /// <summary>
        /// The serializer does not run constructors, so this hook sets the default before members
        /// are read. Data without a PositionSortOrder element reads as Descending, and data that
        /// has one overwrites it.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext c)
        {
            PositionSortOrder = ListSortDirection.Descending;
        }
        [DataMember]
        public TotalVolumeGridSortOrder TotalVolumeGridSortOrder { get; set; }
    }
}
