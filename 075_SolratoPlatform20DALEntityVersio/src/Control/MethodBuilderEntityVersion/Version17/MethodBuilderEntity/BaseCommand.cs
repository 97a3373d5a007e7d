/*
 * Declares the abstract serializable base for commands in a cycle template. It covers identity,
 * type, nested child commands, flow path, positioning groups, and timing, solution and mix
 * settings. The KnownType list lets any listed concrete command be read back from a member typed
 * BaseCommand, including inside the recursive ChildCommands list. Many flags are virtual with a
 * fixed base value that a derived command may override.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity
{
    /// <summary>
    /// Every concrete command that can appear under a BaseCommand member must be listed here.
    /// Serializing an object of a derived type missing from the list throws.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Immobilization.BaseImmobilizationCommand))]
    [KnownType(typeof(Immobilization.InjectImmobilizationCommand))]
    [KnownType(typeof(Immobilization.LigandAimForImmobilizationCommand))]
    [KnownType(typeof(Immobilization.LigandTestInjectCommand))]
    [KnownType(typeof(Immobilization.WashImmobilizationCommand))]
    [KnownType(typeof(Commands.AbaCommand))]
    [KnownType(typeof(Commands.AnalyteCommand))]
    [KnownType(typeof(Commands.CaptureCommand))]
    [KnownType(typeof(Commands.CarryOverCommand))]
    [KnownType(typeof(Commands.DualCommand))]
    [KnownType(typeof(Commands.DualPartACommand))]
    [KnownType(typeof(Commands.EnhancementCommand))]
    [KnownType(typeof(Commands.GeneralCommand))]
    [KnownType(typeof(Commands.RegenerationCommand))]
    [KnownType(typeof(Commands.SingleCycleKineticsCommand))]
    [KnownType(typeof(Commands.SolventCorrectionClassicCommand))]
    [KnownType(typeof(Commands.WaitCommand))]
    [KnownType(typeof(Commands.WashCommand))]
    [KnownType(typeof (Commands.EjectTrayCommand))]
    public abstract class BaseCommand
    {
        #region Fields
        private CommandType _commandType;
        private int _nameIdentifier;
        #endregion

        #region Properties
        /// <summary>
        /// Each child is itself a BaseCommand, so nesting of any depth is serialized recursively,
        /// and the same known types apply at every level. The value is null unless assigned.
        /// </summary>
        [DataMember]
        public List<BaseCommand> ChildCommands { get; set; }

        [DataMember]
        public bool UseRunningBuffer { get; set; }

        /// <summary>
        /// Only a private setter exists, so code outside this class cannot assign the id. The
        /// serializer fills it when reading.
        /// </summary>
        [DataMember]
        public Guid UniqueId { get; private set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public String Comment { get; set; }

        [DataMember]
        public String Version { get; set; }

        /// <summary>
        /// Written on the wire as Type. The property name may change, but this Name must stay for
        /// stored data to map back to it.
        /// </summary>
        [DataMember(Name = "Type")]
        public CommandType CommandType
        {
            get { return _commandType; }
            set { _commandType = value; }
        }

        /// <summary>
        /// The backing fields behind CommandType and NameIdentifier are plain storage. These
        /// properties add no checks, so any enum or integer value is accepted.
        /// </summary>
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

        /// <summary>
        /// Null unless assigned, since BaseCommand has no constructor that creates the list.
        /// </summary>
        [DataMember]
        public List<CustomVariable> CustomVariables { get; set; }

        [DataMember]
        public PositioningGroup PositioningGroup { get; set; }

        [DataMember]
        public String MixSolution { get; set; }

        /// <summary>
        /// In the base class these flag properties are fixed. The getter returns false and the
        /// setter discards its value, so a command that does not override one always writes false
        /// and drops whatever is read back.
        /// </summary>
        [DataMember]
        public virtual Boolean IsMix { get { return false; } set { } }

        [DataMember]
        public virtual Boolean IsMixSolutionVariable { get { return false; } set { } }

        [DataMember]
        public virtual Boolean IsMixFractionVariable { get { return false; } set { } }

        [DataMember]
        public PositioningGroup MixSolutionGroup { get; set; }

        [DataMember]
        public PositioningGroup MixWellGroup { get; set; }

        [DataMember]
        public PositioningGroup PredipGroup { get; set; }

        [DataMember]
        public PositioningGroup PredipMixSolutionGroup { get; set; }

        [DataMember]
        public virtual Boolean IsSolutionVariable { get { return false; } set { } }

        [DataMember]
        public virtual Boolean IsSolutionFlankingVariable { get { return false; } set { } }

        /// <summary>
        /// The two solution name properties follow the same pattern for strings. The base getter
        /// returns an empty string, never null, and assignments are ignored.
        /// </summary>
        [DataMember]
        public virtual String SolutionName { get { return ""; } set { } }

        [DataMember]
        public virtual String SolutionNameFlanking { get { return ""; } set { } }

        [DataMember]
        public virtual Boolean IsFlankingContactTimeVariable { get { return false; } set { } }

        /// <summary>
        /// Values such as this one are virtual auto-properties rather than fixed getters. Their
        /// values are stored and round-trip through serialization even on the base class.
        /// </summary>
        [DataMember]
        public virtual int FlankingContactTime { get; set; }

        [DataMember]
        public virtual Boolean IsConcentrationVariable { get { return false; } set { } }

        [DataMember]
        public virtual Boolean IsDilutionVariable { get { return false; } set { } }

        /// <summary>
        /// Nullable, so a command can write no dilution at all. This is distinct from a dilution of
        /// zero.
        /// </summary>
        [DataMember]
        public virtual double? Dilution { get; set; }

        [DataMember]
        public virtual Boolean IsMolecularWeightVariable { get { return false; } set { } }

        /// <summary>
        /// The property is MixFraction but is written as Fraction, so data must use that element
        /// name.
        /// </summary>
        [DataMember(Name = "Fraction")]
        public virtual int MixFraction { get; set; }

        [DataMember]
        public virtual int StabilizationPeriod { get; set; }

        [DataMember]
        public virtual Boolean IsStabilizationPeriod { get { return false; } set { } }

        [DataMember]
        public virtual int FlowRate { get; set; }

        [DataMember]
        public virtual Boolean IsFlowRateVariable { get { return false; } set { } }

        [DataMember]
        public virtual int DissociationTime { get; set; }

        /// <summary>
        /// Unlike the other Is...Variable flags, this one is an auto-property. A value assigned or
        /// read back is therefore kept on the base class.
        /// </summary>
        [DataMember]
        public virtual Boolean IsDissociationTimeVariable { get; set; }

        [DataMember]
        public virtual int ContactTime { get; set; }

        [DataMember]
        public virtual Boolean IsContactTimeVariable { get { return false; } set { } }

        /// <summary>
        /// The only timing value held as a double; the other times on this class are whole numbers.
        /// </summary>
        [DataMember]
        public virtual Double WaitTime { get; set; }

        [DataMember]
        public virtual Boolean IsWaitTimeVariable { get { return false; } set { } }

        [DataMember]
        public virtual Boolean UsePredipPosition { get; set; }

        [DataMember]
        public virtual Boolean UsePredipMixSolutionPosition { get; set; }

        [DataMember]
        public virtual Boolean IsHighViscosity { get { return false; } set { } }

        [DataMember]
        public virtual int MixWellVolume { get; set; }

        #endregion
    }
}
