/*
 * An abstract, serializable base for method commands that holds the settings each command type
 * carries: identity, name, type, flow cell selection, custom variables, positioning groups, and
 * timing, flow and mix values. Many of the flags and names are virtual members whose base getter
 * returns a constant and whose setter discards its input, so a command subclass decides, by
 * overriding them, which ones hold real values. ChildCommands lets a command contain further
 * commands, and the KnownType entry allows DualPartACommand instances where BaseCommand is
 * declared.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity
{
    [DataContract]
    [KnownType(typeof(DualPartACommand))]
    public abstract class BaseCommand
    {
        private CommandType _commandType;
        private int _nameIdentifier;

        /// <summary>
        /// The setter is private, so code outside this class can change the list's contents but
        /// cannot replace the list; the serializer can still assign it.
        /// </summary>
        [DataMember]
        public List<BaseCommand> ChildCommands { get; private set; }
        
        /// <summary>
        /// Only this class or the serializer can assign it, because the setter is private.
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
        public FlowCellSelectionType FlowCellSelection { get; set; }

        [DataMember]
        public List<CustomVariable> CustomVariables { get; set; }

        [DataMember]
        public PositioningGroup PositioningGroup { get; set; }

        [DataMember]
        public string MixSolution { get; set; }

        /// <summary>
        /// As with the other members built this way, the base getter always returns false and the
        /// setter ignores its value. The stored value is therefore false, and a stored true is
        /// dropped on read unless a derived command overrides the property.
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
        /// Returns an empty string in the base class and discards any assigned name;
        /// SolutionNameFlanking behaves the same way.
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
        /// Unlike the flag members, the numeric settings such as this one are virtual
        /// auto-properties that keep whatever is assigned, so they round-trip through serialization
        /// even when no subclass overrides them.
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

        [DataMember]
        public virtual double? Dilution { get; set; }

        [DataMember]
        public virtual bool IsMolecularWeightVariable
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Written and read under the name Fraction, so the stored name differs from the property
        /// name.
        /// </summary>
        [DataMember(Name = "Fraction")]
        public virtual int MixFraction { get; set; }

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
        /// Unlike the other Is...Variable flags, this is an auto-property, so it keeps an assigned
        /// value in the base class.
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

        [DataMember]
        public virtual double WaitTime { get; set; }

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
    }
}
