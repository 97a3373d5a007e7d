/*
 * Declares the abstract serialized base for the commands of a version 23 method: identity fields,
 * flow path, custom variables and positioning groups, plus a long set of virtual settings that
 * derived commands can override. Commands nest through ChildCommands. The known-type list tells
 * DataContractSerializer which concrete subclasses may appear wherever a BaseCommand is stored,
 * including the Command members of other entities. Many virtual flags have a getter fixed to false
 * or empty and a setter that discards its value, so in this class they write a constant and ignore
 * what is read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity
{
    #region BaseCommands

    /// <summary>
    /// Only the subclasses listed here can be read or written through a BaseCommand member. A new
    /// command type must be added to this list, or the serializer rejects it as an unexpected type.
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
        /// <summary>
        /// Field initializers do not run when DataContractSerializer builds an object, so a file
        /// without the Type member leaves the default enum value, not Aba.
        /// </summary>
        private CommandType _commandType = CommandType.Aba;
        /// <summary>
        /// The explicit zero matches the Int32 default, so the value is 0 whether or not the
        /// initializer runs.
        /// </summary>
        private Int32 _nameIdentifier = 0;

        [DataMember()]
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets a comment.
        /// </summary>
        /// <value>The comment.</value>
        [DataMember()]
        public string Comment { get; set; }
        [DataMember()]
        public string Version { get; set; }
        /// <summary>
        /// Entries may be any known subclass, and each child can hold its own children, so commands
        /// form a tree.
        /// </summary>
        [DataMember()]
        public List<BaseCommand> ChildCommands { get; set; }
        [DataMember()]
        public bool UseRunningBuffer { get; set; }
        /// <summary>
        /// Nothing in this class assigns it, so a command built in code keeps the default Guid
        /// until a caller sets it.
        /// </summary>
        [DataMember()]
        public Guid UniqueId { get; set; }
        /// <summary>
        /// Stored under the name Type, not CommandType.
        /// </summary>
        [DataMember(Name = "Type")]
        public CommandType CommandType
        {
            get { return _commandType; }
            set { _commandType = value; }
        }
        [DataMember()]
        public Int32 NameIdentifier
        {
            get { return _nameIdentifier; }
            set { _nameIdentifier = value; }
        }
        [DataMember()]
        public FlowPathValue FlowPathValue { get; set; }
        [DataMember()]
        public bool IsFixedFlowPathValue { get; set; }
        [DataMember()]
        public bool IsFixedFlankingFlowPathValue { get; set; }

        [DataMember()]
        public List<CustomVariable> CustomVariables { get; set; }

        [DataMember()]
        public PositioningGroup PositioningGroup { get; set; }
        /// <summary>
        /// Gets or sets the mix solution.
        /// </summary>
        /// <value>The mix solution.</value>
        [DataMember()]
        public String MixSolution { get; set; }
        /// <summary>
        /// In this class the getter always returns false and the setter drops the value, so a value
        /// read from data is lost unless a derived command overrides the property. The other
        /// properties below with an empty setter follow the same pattern.
        /// </summary>
        [DataMember()]
        public virtual bool IsMix { get { return false; } set { } }
        [DataMember()]
        public virtual bool IsMixSolutionVariable { get { return false; } set { } }
        [DataMember()]
        public virtual bool IsMixFractionVariable { get { return false; } set { } }
        [DataMember()]
        public PositioningGroup MixSolutionGroup { get; set; }
        [DataMember()]
        public PositioningGroup MixWellGroup { get; set; }


        [DataMember()]
        public PositioningGroup PredipGroup { get; set; }

        [DataMember()]
        public PositioningGroup PredipMixSolutionGroup { get; set; }

        [DataMember()]
        public virtual bool IsSolutionVariable { get { return false; } set { } }
        [DataMember()]
        public virtual bool IsSolutionFlankingVariable { get { return false; } set { } }
        /// <summary>
        /// Returns string.Empty rather than null here, and ignores any name assigned to it.
        /// </summary>
        [DataMember()]
        public virtual String SolutionName { get { return string.Empty; } set { } }
        [DataMember()]
        public virtual String SolutionNameFlanking { get { return string.Empty; } set { } }

        [DataMember()]
        public virtual bool IsFlankingContactTimeVariable { get { return false; } set { } }
        [DataMember()]
        public virtual Int32 FlankingContactTime { get; set; }
        [DataMember()]
        public virtual bool IsConcentrationVariable { get { return false; } set { } }
        [DataMember()]
        public virtual Boolean IsDilutionVariable { get { return false; } set { } }
        [DataMember()]
        public virtual Nullable<double> Dilution { get; set; }
        [DataMember()]
        public virtual Boolean IsMolecularWeightVariable { get { return false; } set { } }


        /// <summary>
        /// Stored as Fraction. DataContractSerializer orders members alphabetically by serialized
        /// name, so changing this Name also moves where the element is expected.
        /// </summary>
        [DataMember(Name = "Fraction")]
        public virtual Int32 MixFraction { get; set; }
        [DataMember()]
        public virtual Int32 StabilizationPeriod { get; set; }
        [DataMember()]
        public virtual bool IsStabilizationPeriod { get { return false; } set { } }
        [DataMember()]
        public virtual Int32 FlowRate { get; set; }
        [DataMember()]
        public virtual bool IsFlowRateVariable { get { return false; } set { } }
        [DataMember()]
        public virtual Int32 DissociationTime { get; set; }
        /// <summary>
        /// Unlike the neighbouring Is...Variable flags, this is an auto-property, so the base class
        /// keeps and writes whatever value is set.
        /// </summary>
        [DataMember()]
        public virtual Boolean IsDissociationTimeVariable { get; set; }
        [DataMember()]
        public virtual Int32 ContactTime { get; set; }
        [DataMember()]
        public virtual bool IsContactTimeVariable { get { return false; } set { } }

        /// <summary>
        /// This is the only Double among the timing values; the others are Int32.
        /// </summary>
        [DataMember()]
        public virtual Double WaitTime { get; set; }
        [DataMember()]
        public virtual bool IsWaitTimeVariable { get { return false; } set { } }

        [DataMember()]
        public virtual bool UsePredipPosition { get; set; }
        [DataMember()]
        public virtual bool UsePredipMixSolutionPosition { get; set; }

        [DataMember()]
        public virtual bool IsHighViscosity { get { return false; } set { } }

        [DataMember()]
        public virtual Int32 MixWellVolume { get; set; }
        [DataMember()]
        public virtual Boolean PreWash { get; set; }

    }
    #endregion //BaseCommands
}
