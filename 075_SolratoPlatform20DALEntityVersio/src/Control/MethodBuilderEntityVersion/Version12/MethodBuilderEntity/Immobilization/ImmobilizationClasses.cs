/*
 * Defines the version 12 immobilization contracts: an assay step that records the flow path in
 * use, a Method subclass with chip and temperature settings, and two commands built on
 * BaseImmobilizationCommand. That base adds a command type, a report point definition and a map
 * from flow path to flow cell selection. Every inject or wash immobilization command therefore
 * stores which flow cell each flow path uses.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System;
using Positioning = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Immobilization
{
    // Version 12 contracts, the same as version 11 (the upgrade to 12 adds only Method.TotalVolumeGridSortOrder).
    [DataContract]
    public class AssayStepImmobilization : AssayStep
    {
        /// <summary>
        /// Backing field for FlowCellInUse. Only the property is a data member, so the field adds
        /// no separate stored element.
        /// </summary>
        private FlowPathSelection _flowCellInUse;
        [DataMember]
        public FlowPathSelection FlowCellInUse { get { return _flowCellInUse; } set { _flowCellInUse = value; } }
        [DataMember]
        public bool SetSameLigandForAllChannels { get; set; }
    }

    [DataContract]
    public abstract class BaseImmobilizationCommand : BaseCommand
    {
        [DataMember]
        public CommandTypeImmobilization CommandImmobilizationType { get; set; }
        [DataMember]
        public virtual string ReportPointDefinition { get; set; }
        /// <summary>
        /// Maps each flow path to the flow cell selection the command applies to it.
        /// </summary>
        [DataMember]
        public FlowPathFlowCellMapDictionary FlowPathCommandPathMap { get; set; }
    }

    /// <summary>
    /// Serialized as Entry elements holding Key and Value, under the contract name
    /// FlowPathFlowCellMapDictionary; changing any of these names breaks reading stored methods. As
    /// a Dictionary, it holds at most one FlowCellSelectionType per FlowPathSelection.
    /// </summary>
    [CollectionDataContract(Name = "FlowPathFlowCellMapDictionary", ItemName = "Entry", KeyName = "Key", ValueName = "Value")]
    public class FlowPathFlowCellMapDictionary : Dictionary<FlowPathSelection, FlowCellSelectionType>
    {
    }

    public class ImmobilizationCycleTemplate : CycleTemplate
    {
    }

    [DataContract]
    public class ImmobilizationMethod : Method
    {
        /// <summary>
        /// Backing field for AnalysisTemperature; only the property is written to stored data.
        /// </summary>
        private int _analysisTemerature;
        [DataMember]
        public string StoredChip { get; set; }
        [DataMember]
        public bool IsCustomMode { get; set; }
        [DataMember]
        public int AnalysisTemperature { get { return _analysisTemerature; } set { _analysisTemerature = value; } }
    }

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
        /// <summary>
        /// Declared only on the inject command, so wash immobilization commands never store it.
        /// </summary>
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
