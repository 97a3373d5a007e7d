/*
 * Defines the serialized shape shared by every method command: identity, naming, flow path, custom
 * variables, positioning groups and a large set of parameters. Many parameters follow one pattern:
 * a virtual flag or value whose base getter returns a constant and whose setter discards its
 * argument. Such a parameter only holds data when a subclass overrides it with a stored property.
 * Commands nest through ChildCommands, and the KnownType list decides which concrete command types
 * may appear wherever a BaseCommand is serialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity
{
    /// <summary>
    /// Every concrete command stored in a BaseCommand-typed member or in ChildCommands must be
    /// listed here; an unlisted subclass makes serialization throw.
    /// </summary>
    [DataContract]
    [KnownType(typeof(MethodBuilderEntity.Immobilization.BaseImmobilizationCommand))]
    [KnownType(typeof(Immobilization.InjectImmobilizationCommand))]
    [KnownType(typeof(Immobilization.LigandAimForImmobilizationCommand))]
    [KnownType(typeof(Immobilization.LigandTestInjectCommand))]
    [KnownType(typeof(Immobilization.WashImmobilizationCommand))]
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
        private CommandType _commandType;
        private int _nameIdentifier;

        /// <summary>
        /// Child commands are typed as the base class, so they rely on the KnownType list above;
        /// the list is not created here and stays null unless assigned or read from data.
        /// </summary>
        [DataMember]
        public List<BaseCommand> ChildCommands { get; set; }

        [DataMember]
        public bool UseRunningBuffer { get; set; }

        /// <summary>
        /// Left as Guid.Empty unless a caller or the serialized data supplies a value.
        /// </summary>
        [DataMember]
        public Guid UniqueId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Written and read under the element name "Type"; the property name itself is not part of
        /// the contract.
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
        /// The base getter returns false and the setter ignores its argument, so deserializing true
        /// into a command that does not override IsMix still yields false.
        /// </summary>
        [DataMember]
        public virtual bool IsMix { get { return false; } set { } }
        [DataMember]
        public virtual bool IsMixSolutionVariable { get { return false; } set { } }
        [DataMember]
        public virtual bool IsMixFractionVariable { get { return false; } set { } }

        /// <summary>
        /// The four PositioningGroup members each reference a separate group; none is created by
        /// this class, so each is null until assigned.
        /// </summary>
        [DataMember]
        public PositioningGroup MixSolutionGroup { get; set; }

        [DataMember]
        public PositioningGroup MixWellGroup { get; set; }

        [DataMember]
        public PositioningGroup PredipGroup { get; set; }

        [DataMember]
        public PositioningGroup PredipMixSolutionGroup { get; set; }

        [DataMember]
        public virtual bool IsSolutionVariable { get { return false; } set { } }

        [DataMember]
        public virtual bool IsSolutionFlankingVariable { get { return false; } set { } }

        /// <summary>
        /// Returns a fixed value and drops assignments unless overridden, so SolutionName read from
        /// a command that keeps the base version never reflects what was stored.
        /// </summary>
        [DataMember]
        public virtual string SolutionName { get { return ""; } set { } }

        [DataMember]
        public virtual string SolutionNameFlanking { get { return ""; } set { } }

        [DataMember]
        public virtual bool IsFlankingContactTimeVariable { get { return false; } set { } }

        /// <summary>
        /// Unlike the neighbouring flags, numeric parameters such as FlankingContactTime, Dilution
        /// and StabilizationPeriod are auto-properties and keep whatever is assigned, even on the
        /// base class.
        /// </summary>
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
        /// Serialized as "Fraction"; stored data uses that name, not MixFraction.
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

        //Note: Property defines the dissociation time for inject and double inject command.
        //That property is only used in a method for regeneration commands and will be overwritten by 
        //a method checker when the parent is an inject or double inject command.
        //So that regeneration commands can be used for inject and double inject commands.
        [DataMember]
        public virtual int DissociationTime { get; set; }

        /// <summary>
        /// Unlike the other Is...Variable flags, this one is an auto-property, so the base class
        /// stores and round-trips its value.
        /// </summary>
        [DataMember]
        public virtual bool IsDissociationTimeVariable { get; set; }

        //Note: Property defines the contact time for inject and double inject command.
        //That property is only used in a method for regeneration commands and will be overwritten by 
        //a method checker when the parent is an inject or double inject command.
        //So that regeneration commands can be used for inject and double inject commands.
        [DataMember]
        public virtual int ContactTime { get; set; }

        [DataMember]
        public virtual bool IsContactTimeVariable { get { return false; } set { } }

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

        [DataMember]
        public virtual bool PreWash { get; set; }

    }
}
