/*
 * Defines the serializable base for the method-builder commands in this contract version. Commands
 * form a tree through ChildCommands, and each node carries naming, flow path, positioning groups,
 * custom variables and timing values. The KnownType list lets the data contract serializer write
 * and read the concrete subclasses through members typed as BaseCommand, such as ChildCommands
 * here and CycleTemplate.CommandList. Many flags and names are virtual with a constant getter and
 * an empty setter. In the base these always serialize as false or an empty string and drop any
 * stored value, and subclasses override the ones they actually hold.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity;
using CustomVariable = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands.CustomVariable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity
{
    /// <summary>
    /// Every concrete command type that can appear where a BaseCommand is declared must be listed
    /// here; a subclass left out cannot be written or read by the serializer through these members.
    /// </summary>
    [KnownType(typeof (BaseImmobilizationCommand))]
    [KnownType(typeof (InjectImmobilizationCommand))]
    [KnownType(typeof (LigandAimForImmobilizationCommand))]
    [KnownType(typeof (LigandTestInjectCommand))]
    [KnownType(typeof (WashImmobilizationCommand))]
    [KnownType(typeof (AbaCommand))]
    [KnownType(typeof (AnalyteCommand))]
    [KnownType(typeof (CaptureCommand))]
    [KnownType(typeof (CarryOverCommand))]
    [KnownType(typeof (DualCommand))]
    [KnownType(typeof (DualPartACommand))]
    [KnownType(typeof (EnhancementCommand))]
    [KnownType(typeof (GeneralCommand))]
    [KnownType(typeof (RegenerationCommand))]
    [KnownType(typeof (SingleCycleKineticsCommand))]
    [KnownType(typeof (SolventCorrectionClassicCommand))]
    [KnownType(typeof (WaitCommand))]
    [KnownType(typeof (WashCommand))]
    [KnownType(typeof (EjectTrayCommand))]
    [KnownType(typeof (PolyCommand))]
    [KnownType(typeof (PolyPartCommand))]
    [DataContract]
    public abstract class BaseCommand
    {
        private CommandType _commandType;
        private int _nameIdentifier;
        #region properties

        /// <summary>
        /// Nested commands of this one; the serializer does not run constructors, so this stays
        /// null when the stored data has no element for it.
        /// </summary>
        [DataMember]
        public List<BaseCommand> ChildCommands { get; set; }

        [DataMember]
        public bool UseRunningBuffer { get; set; }

        /// <summary>
        /// The private setter stops code outside the class from changing the identity, while the
        /// data contract serializer still fills it when reading.
        /// </summary>
        [DataMember] public Guid UniqueId { get; private set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Serialized under the element name Type rather than CommandType, so stored data depends
        /// on that Name value, not on the property name.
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

        [DataMember]
        public bool IsFixedFlankingFlowPathValue { get; set; }        

        [DataMember]
        public List<CustomVariable> CustomVariables { get; set; }

        [DataMember]
        public PositioningGroup PositioningGroup { get; set; }

        [DataMember]
        public string MixSolution { get; set; }

        /// <summary>
        /// Like the other constant flags below, the base always reports false and ignores writes; a
        /// stored true survives a round trip only in a subclass that overrides the property.
        /// </summary>
        [DataMember]
        public virtual bool IsMix
        {
            get { return false; }
            set { }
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
        /// Returns an empty string, never null, in the base; values assigned here are dropped.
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
        /// Unlike the constant flags, this and the other virtual auto properties keep what is
        /// assigned, so they hold data even in subclasses that do not override them.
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
        /// Nullable, so null means no value is stored, which is kept apart from a value of 0.
        /// </summary>
        [DataMember]
        public virtual double? Dilution
        {
            get;
            set;
        }

        [DataMember]
        public virtual bool IsMolecularWeightVariable
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Serialized as Fraction, so stored data uses that element name for the mix fraction.
        /// </summary>
        [DataMember(Name = "Fraction")]
        public virtual int MixFraction
        {
            get;
            set;
        }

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
        /// A stored auto property, not a constant-false flag like its neighbours, so whatever is
        /// assigned is kept and serialized.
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

        /// <summary>
        /// A double, unlike the integer timing values around it, so fractional wait times are kept.
        /// </summary>
        [DataMember]
        public virtual double WaitTime
        {
            get;
            set;
        }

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

        #endregion
    }
}
