/*
 * Serves as the abstract data contract base for commands, holding identity, type, flow cell
 * selection, custom variables, positioning groups and the timing, flow and solution parameters a
 * command can carry. Many flags and both solution names are virtual with a fixed getter and an
 * empty setter. In this base they always read false or an empty string, and any value assigned or
 * read from data is dropped, so a derived class must override one to keep a value. The numeric
 * members are virtual auto-properties that do store what they are given.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity
{
    [DataContract]
    public abstract class BaseCommand
    {
        /// <summary>
        /// Only this class or the serializer can set it, and this class never does, so a newly
        /// built instance holds Guid.Empty until data is read into it.
        /// </summary>
        [DataMember]
        public Guid UniqueId { get; private set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Version { get; set; }

        private CommandType _commandType;
        /// <summary>
        /// Stored as "Type"; this name must not change even if the property is renamed.
        /// </summary>
        [DataMember(Name = "Type")]
        public CommandType CommandType { get { return _commandType; } set { _commandType = value; } }

        private int _nameIdentifier;
        [DataMember]
        public int NameIdentifier { get { return _nameIdentifier; } set { _nameIdentifier = value; } }

        [DataMember]
        public FlowCellSelectionType FlowCellSelection { get; set; }

        [DataMember]
        public List<CustomVariable> CustomVariables { get; set; }

        [DataMember]
        public PositioningGroup PositioningGroup { get; set; }

        [DataMember]
        public string MixSolution { get; set; }

        [DataMember]
        public virtual bool IsMix { get { return false; } set { } }

        [DataMember]
        public virtual bool IsMixSolutionVariable { get { return false; } set { } }

        [DataMember]
        public virtual bool IsMixFractionVariable { get { return false; } set { } }

        [DataMember]
        public PositioningGroup MixSolutionGroup { get; set; }

        [DataMember]
        public PositioningGroup MixWellGroup { get; set; }

        [DataMember]
        public PositioningGroup PredipGroup { get; set; }

        [DataMember]
        public virtual bool IsSolutionVariable { get { return false; } set { } }

        [DataMember]
        public virtual bool IsSolutionFlankingVariable { get { return false; } set { } }

        /// <summary>
        /// Returns an empty string rather than null, so in this base callers get "" even after
        /// assigning a name.
        /// </summary>
        [DataMember]
        public virtual string SolutionName { get { return ""; } set { } }

        [DataMember]
        public virtual string SolutionNameFlanking { get { return ""; } set { } }

        [DataMember]
        public virtual bool IsFlankingContactTimeVariable { get { return false; } set { } }

        /// <summary>
        /// Stores its value, even though IsFlankingContactTimeVariable and SolutionNameFlanking are
        /// fixed in this base.
        /// </summary>
        [DataMember]
        public virtual int FlankingContactTime { get; set; }

        [DataMember]
        public virtual bool IsConcentrationVariable { get { return false; } set { } }

        [DataMember]
        public virtual bool IsDilutionVariable { get { return false; } set { } }

        [DataMember]
        public virtual double Dilution { get; set; }

        [DataMember]
        public virtual bool IsMolecularWeightVariable { get { return false; } set { } }

        /// <summary>
        /// Stored as "Fraction", not "MixFraction".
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
        /// Unlike the other Is...Variable flags, this is an auto-property, so it keeps what is
        /// assigned or read.
        /// </summary>
        [DataMember]
        public virtual bool IsDissociationTimeVariable { get; set; }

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
        public virtual bool IsHighViscosity { get { return false; } set { } }

        [DataMember]
        public virtual int MixWellVolume { get; set; }
    }
}
