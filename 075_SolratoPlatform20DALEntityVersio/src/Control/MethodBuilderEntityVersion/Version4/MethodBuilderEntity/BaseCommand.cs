/*
 * Abstract data contract for a method command, holding what every command carries: a unique id,
 * name, version, type, flow cell selection, custom variables, and the positioning groups for
 * solution, mix well, mix solution and predip. Most option flags, plus both solution names, are
 * virtual with a getter that returns a fixed default and a setter that drops the value. A subclass
 * therefore decides, by overriding, which of them it really stores. Plain virtual auto-properties
 * such as FlowRate, ContactTime or Dilution do keep their value unless they are overridden.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.PositioningEntity;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity
{
    [DataContract]
    public abstract class BaseCommand
    {
        private CommandType _commandType;
        private int _nameIdentifier;

        /// <summary>
        /// The setter is private and nothing here assigns it, so the value comes from deserialized
        /// data. A newly built instance keeps the default Guid.
        /// </summary>
        [DataMember]
        public Guid UniqueId { get; private set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember(Name = "Type")]
        public CommandType CommandType
        {
            get => _commandType;
            set => _commandType = value;
        }

        [DataMember]
        public int NameIdentifier
        {
            get => _nameIdentifier;
            set => _nameIdentifier = value;
        }

        [DataMember]
        public FlowCellSelectionType FlowCellSelection { get; set; }

        [DataMember]
        public List<CustomVariable> CustomVariables { get; set; }

        [DataMember]
        public PositioningGroup PositioningGroup { get; set; }

        [DataMember]
        public string MixSolution { get; set; }

        /// <summary>
        /// In this class IsMix always reads false and drops every write, including one made during
        /// deserialization. Every flag written as get =&gt; false; set { } works the same way.
        /// </summary>
        [DataMember]
        public virtual bool IsMix { get => false; set {} }

        [DataMember]
        public virtual bool IsMixSolutionVariable { get => false; set { } }

        [DataMember]
        public virtual bool IsMixFractionVariable { get => false; set { } }

        [DataMember]
        public PositioningGroup MixSolutionGroup { get; set; }

        [DataMember]
        public PositioningGroup MixWellGroup { get; set; }

        [DataMember]
        public PositioningGroup PredipGroup { get; set; }

        [DataMember]
        public virtual bool IsSolutionVariable { get => false; set { } }

        [DataMember]
        public virtual bool IsSolutionFlankingVariable { get => false; set { } }

        /// <summary>
        /// SolutionName and SolutionNameFlanking read as a fixed string in this class and ignore
        /// assignments unless a subclass overrides them.
        /// </summary>
        [DataMember]
        public virtual string SolutionName { get => ""; set { } }

        [DataMember]
        public virtual string SolutionNameFlanking { get => ""; set { } }

        [DataMember]
        public virtual bool IsFlankingContactTimeVariable { get => false; set { } }

        [DataMember]
        public virtual int FlankingContactTime { get; set; }

        [DataMember]
        public virtual bool IsConcentrationVariable { get => false; set { } }

        [DataMember]
        public virtual bool IsDilutionVariable { get => false; set { } }

        [DataMember]
        public virtual double? Dilution { get; set; }

        [DataMember]
        public virtual bool IsMolecularWeightVariable { get => false; set { } }

        /// <summary>
        /// The element is named Fraction rather than MixFraction.
        /// </summary>
        [DataMember(Name = "Fraction")]
        public virtual int MixFraction { get; set; }

        [DataMember]
        public virtual int StabilizationPeriod { get; set; }

        [DataMember]
        public virtual bool IsStabilizationPeriod { get => false; set { } }

        [DataMember]
        public virtual int FlowRate { get; set; }

        [DataMember]
        public virtual bool IsFlowRateVariable { get => false; set { } }

        [DataMember]
        public virtual int DissociationTime { get; set; }

        /// <summary>
        /// Unlike the other flags named Is...Variable, this one is an auto-property, so it keeps
        /// whatever value is set or deserialized.
        /// </summary>
        [DataMember]
        public virtual bool IsDissociationTimeVariable { get; set; }

        [DataMember]
        public virtual int ContactTime { get; set; }

        [DataMember]
        public virtual bool IsContactTimeVariable { get => false; set { } }

        [DataMember]
        public virtual double WaitTime { get; set; }

        [DataMember]
        public virtual bool IsWaitTimeVariable { get => false; set { } }

        [DataMember]
        public virtual bool UsePredipPosition { get; set; }

        [DataMember]
        public virtual bool IsHighViscosity { get => false; set { } }

        [DataMember]
        public virtual int MixWellVolume { get; set; }
    }
}
