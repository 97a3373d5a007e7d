/*
 * Serves as the abstract base for method commands and holds what they share: identity, name,
 * comment, version, type, flow cell choice, custom variables, positioning groups, mix and predip
 * settings, and timing, flow and volume values. Commands nest through ChildCommands. Every Is...
 * flag except IsDissociationTimeVariable, and both solution names, are virtual with a constant
 * base getter and a setter that drops the value. Their real behaviour therefore lives in
 * subclasses that override them. The numeric settings are virtual too but store values here.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
    /// <summary>
    /// Registering DualPartACommand lets ChildCommands entries of that type be read back. Because
    /// the class is abstract, any concrete command placed in the list must be a known type.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DualPartACommand))]
    public abstract class BaseCommand
    {
        private CommandType _commandType;

        private int _nameIdentifier;
        /// <summary>
        /// The constructor is protected and empty, so only subclasses create commands and nothing
        /// is initialised here.
        /// </summary>
        protected BaseCommand()
        {
        }

        /// <summary>
        /// Nothing here creates this list, so it is null on a newly built command. Through the
        /// private setter, only deserialization or reflection can assign it.
        /// </summary>
        [DataMember]
        public List<BaseCommand> ChildCommands { get; private set; }

        [DataMember]
        public bool UseRunningBuffer { get; set; }

        /// <summary>
        /// Like ChildCommands, only deserialization sets this; nothing in the class generates an
        /// identifier.
        /// </summary>
        [DataMember]
        public Guid UniqueId { get; private set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// This is stored under the element name Type, and the backing field adds no checks.
        /// </summary>
        [DataMember(Name = "Type")]
        public CommandType CommandType
        {
            get { return _commandType; }
            set { _commandType = value;}
        }

        [DataMember]
        public int NameIdentifier
        {
            get { return _nameIdentifier; }
            set { _nameIdentifier = value;}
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
        /// Do not set from outside world (AST), ensure data consistency by manipulating IsMixSolutionVariable instead
        /// </summary>
        [DataMember]
        public virtual bool IsMix
        {
            // On the base class the getter returns false and the setter discards the value. An
            // assignment on a command that doesn't override this is lost, and serialization writes
            // false.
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

        [DataMember]
        public virtual string SolutionName
        {
            // This returns a constant and ignores assignment, like the flags. A subclass must
            // override both accessors to keep a solution name.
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
        /// Unlike the flag properties, the numeric settings such as this one are virtual
        /// auto-properties with storage, so they keep assigned values even without an override.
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
        /// This is serialized as Fraction but read in code as MixFraction. Changing the Name breaks
        /// reading stored data.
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
        /// This is the only Is...Variable flag with storage. As an auto-property it keeps its value
        /// and round-trips through serialization, unlike its neighbours.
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
