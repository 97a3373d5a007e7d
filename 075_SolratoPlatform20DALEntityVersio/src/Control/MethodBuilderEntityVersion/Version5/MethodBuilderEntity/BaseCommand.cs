/*
 * Describes one method step as a serializable data contract: a command carries its identity, child
 * commands, custom variables, positioning groups and many timing, flow and solution settings. Most
 * Is...Variable flags and the two solution names are virtual, with fixed base values and setters
 * that drop their input, so a subclass has to override them to store anything. Known-type
 * registration here covers only DualPartACommand; the containers that hold a BaseCommand register
 * the other command subclasses themselves.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity
{
    /// <summary>
    /// Abstract, so any stored Command is always a subclass instance, and that subclass must be a
    /// registered known type where it is read back or deserialization fails.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DualPartACommand))]
    public abstract class BaseCommand
    {
        /// <summary>
        /// Backing fields for CommandType and NameIdentifier; the data members are the properties,
        /// so renaming these fields does not change stored data.
        /// </summary>
        private CommandType _commandType;
        private int _nameIdentifier;

        /// <summary>
        /// Nested commands form a tree of BaseCommand; the private setter lets only this class or
        /// deserialization replace the list, so callers change its contents instead.
        /// </summary>
        [DataMember]
        public List<BaseCommand> ChildCommands { get; private set; }

        /// <summary>
        /// Like ChildCommands, UniqueId can be set only inside the class or by deserialization.
        /// </summary>
        [DataMember]
        public System.Guid UniqueId { get; private set; }
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Written under the element name Type, so the property can be renamed freely, but changing
        /// the Name value would no longer match data already written as Type.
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
        public FlowCellSelectionType FlowCellSelection { get; set; }
        [DataMember]
        public List<CustomVariable> CustomVariables { get; set; }
        [DataMember]
        public PositioningGroup PositioningGroup { get; set; }
        [DataMember]
        public string MixSolution { get; set; }
        /// <summary>
        /// The base value is always false and the empty setter discards whatever deserialization
        /// reads, so a command that does not override this loses the stored flag. The same holds
        /// for the other fixed flags and the two solution-name strings below.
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
        /// Returns an empty string, never null, unless a subclass overrides it.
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
        /// Numeric settings such as FlankingContactTime are virtual auto-properties, so unlike the
        /// fixed flags the base class stores and round-trips them.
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
        /// Serialized under the name Fraction, so data written with that element name fills
        /// MixFraction.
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
        /// An auto-property, so unlike its neighbouring flags it keeps the value set or read back
        /// even in the base class.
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
        public virtual bool IsHighViscosity
        {
            get { return false; }
            set { }
        }
        [DataMember]
        public virtual int MixWellVolume { get; set; }
    }



}
