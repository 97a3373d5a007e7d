/*
 * Abstract serializable base for method-builder commands, holding shared settings such as
 * solutions, positioning groups, timings and flow values. Many flags are virtual with a getter
 * that returns false or "" and a setter that discards its value, so on this base they always
 * serialize as that constant and ignore incoming data. A subclass must override them to make them
 * store anything.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity
{
    /// <summary>
    /// Lets a DualPartACommand be read back wherever a BaseCommand is declared, including inside
    /// ChildCommands.
    /// </summary>
    [KnownType(typeof(DualPartACommand))]
    [DataContract]
    public abstract class BaseCommand
    {
        /// <summary>
        /// No constructor here creates this list, and its setter is private, so it stays null
        /// unless deserialized data supplies it.
        /// </summary>
        [DataMember]
        public List<BaseCommand> ChildCommands { get; private set; }

        private CommandType _commandType;
        private int _nameIdentifier;

        [DataMember]
        public bool UseRunningBuffer { get; set; }

        /// <summary>
        /// Nothing in this class assigns UniqueId; with a private setter, only this class or the
        /// serializer can write it.
        /// </summary>
        [DataMember]
        public Guid UniqueId { get; private set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Initializes a new instance of the Command class
        /// </summary>
        protected BaseCommand()
        {
        }

        /// <summary>
        /// The serialized member name is "Type", not the property name, so renaming the property
        /// keeps stored data readable but changing this Name does not.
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
        public FlowCellSelectionType FlowCellSelection
        {
            get;
            set;
        }

        [DataMember]
        public List<CustomVariable> CustomVariables { get; set; }

        [DataMember]
        public PositioningGroup PositioningGroup
        {
            get;
            set;
        }

        [DataMember]
        public string MixSolution
        {
            get;
            set;
        }

        /// <summary>
        /// The fixed-false getter and empty setter mean writing true here has no effect on this
        /// base; the value read back is still false.
        /// </summary>
        [DataMember]
        public virtual bool IsMix { get { return false; } set { } }
        [DataMember]
        public virtual bool IsMixSolutionVariable { get { return false; } set { } }

        [DataMember]
        public virtual bool IsMixFractionVariable { get { return false; } set { } }

        #region Properties needed BUILDERCORE-1255 with IsMix, MixSolution, MixFraction implemented for replacing mix command by positioning objects mixsolutiongroup and mixwellgroup
        /// <summary>
        /// Gets or sets MixSolutionGroup.
        /// </summary>
        [DataMember]
        public PositioningGroup MixSolutionGroup
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets MixWellGroup.
        /// </summary>
        [DataMember]
        public PositioningGroup MixWellGroup
        {
            get;
            set;
        }

        #endregion Properties needed BUILDERCORE-1255

        #region Properties needed BUILDERCORE-1249 with Predip command replaced by PredipGroup and PredipMixSolutionGroup

        /// <summary>
        /// Gets or sets PredipGroup.
        /// </summary>
        [DataMember]
        public PositioningGroup PredipGroup
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets PredipMixingSolutionGroup
        /// Used for predip position mixing
        /// </summary>
        [DataMember]
        public PositioningGroup PredipMixSolutionGroup
        {
            get;
            set;
        }
        #endregion Properties needed for BUILDERCORE-1249

        #region Properties needed BUILDERCORE-1417 for methodbuilder customvariables

        /// <summary>
        /// Same pattern as above: each Is...Variable flag in this group is constant on the base
        /// unless overridden, while the plain values such as FlowRate or ContactTime are auto
        /// properties that do store what is set.
        /// </summary>
        [DataMember]
        public virtual bool IsSolutionVariable { get { return false; } set { } }

        [DataMember]
        public virtual bool IsSolutionFlankingVariable { get { return false; } set { } }

        /// <summary>
        /// Always serializes as an empty string on the base and drops any value set or
        /// deserialized.
        /// </summary>
        [DataMember]
        public virtual string SolutionName { get { return ""; } set { } }

        [DataMember]
        public virtual string SolutionNameFlanking { get { return ""; } set { } }

        [DataMember]
        public virtual bool IsFlankingContactTimeVariable { get { return false; } set { } }

        /// <summary>
        /// Unlike its IsFlankingContactTimeVariable flag, this value is stored.
        /// </summary>
        [DataMember]
        public virtual int FlankingContactTime { get; set; }

        [DataMember]
        public virtual bool IsConcentrationVariable { get { return false; } set { } }

        [DataMember]
        public virtual bool IsDilutionVariable { get { return false; } set { } }

        /// <summary>
        /// Nullable, so null stays distinct from 0 when stored and read back.
        /// </summary>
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

        [DataMember]
        public virtual int DissociationTime { get; set; }

        /// <summary>
        /// Unlike the other Is...Variable flags, this one is an auto property and keeps whatever
        /// value it is given.
        /// </summary>
        [DataMember]
        public virtual bool IsDissociationTimeVariable { get; set; }

        [DataMember]
        public virtual int ContactTime { get; set; }

        [DataMember]
        public virtual bool IsContactTimeVariable { get { return false; } set { } }

        /// <summary>
        /// Gets or sets the wait time in seconds.
        /// </summary>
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

        /// <summary>
        /// Stored as a plain integer with no range checks here; callers decide valid volumes.
        /// </summary>
        [DataMember]
        public virtual int MixWellVolume { get; set; }

        #endregion Properties needed for BUILDERCORE-1417
    }
}
