/*
 * Declares the data contracts that a version 9 method file is read into. An AssayStep holds its
 * cycle runs, cycle template, channel selections and a nested collection of child steps, so steps
 * form a tree. BaseCommand carries the settings of one command, including its positioning groups,
 * and holds its own child commands. The two list wrappers hand their inner List out through
 * enumeration, and the step collection also through an indexer and Count, so callers can iterate
 * them directly. The data member names fix the element names in the files, so renaming a property
 * is harmless but changing a Name value stops existing files from being read.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Runtime.Serialization;
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity.Positions;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity
{
    // Version 9 contracts, the same as version 8 (the upgrade to 9 renames plate types and mix solutions only).
    [DataContract]
    [KnownType(typeof(ImmobilizationCycleTemplate))]
    [KnownType(typeof(CycleTemplate))]
    public class AssayStep
    {
        private int _nameIdentifier;
        private AssayStepType _assayStepType;
        /// <summary>
        /// The data contract serializer lays out members alphabetically by data member name, after
        /// the members of any base contract, so the order of the declarations here does not shape
        /// the stored XML.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int NameIdentifier
        {
            get { return _nameIdentifier; }
            set { _nameIdentifier = value; }
        }
        [DataMember(Name = "Type")]
        public AssayStepType AssayStepType
        {
            get { return _assayStepType; }
            set { _assayStepType = value; }
        }
        /// <summary>
        /// Neither run collection has an initializer, so a new step, or one read from a file
        /// without these elements, has them null.
        /// </summary>
        [DataMember(Name = "CycleRunList")]
        public AssayStepCycleRunCollection CycleRunCollection { get; set; }
        [DataMember(Name = "TotalCycleRunList")]
        public AssayStepCycleRunCollection TotalCycleRunCollection { get; set; }
        [DataMember(Name = "Cycle")]
        public CycleTemplate CycleTemplate { get; set; }
        [DataMember(Name = "IsGxPLocked")]
        public bool IsGxPLocked { get; set; }
        /// <summary>
        /// Each child collection holds further AssayStep objects, which may have their own
        /// ChildSteps, so the tree serializes recursively to any depth.
        /// </summary>
        [DataMember]
        public AssayStepCollection ChildSteps { get; set; }
        [DataMember]
        public bool First { get; set; }
        [DataMember]
        public bool Last { get; set; }
        [DataMember]
        public int Every { get; set; }
        [DataMember]
        public int Distribute { get; set; }
        [DataMember]
        public RecurrenceType RecurrenceType { get; set; }
        [DataMember]
        public int AnalysisTemperature { get; set; }
        [DataMember]
        public List<ChannelSelection> ChannelSelections { get; set; }
    }

    /// <summary>
    /// KnownType registers AssayStepImmobilization, so the serializer recognizes objects of that
    /// type when it meets them among this contract's members.
    /// </summary>
    [DataContract(Name = "AssayStepList")]
    [KnownType(typeof(AssayStepImmobilization))]
    public class AssayStepCollection : IEnumerable<AssayStep>
    {
        [DataMember]
        public List<AssayStep> StepList { get; set; }
        public AssayStepCollection()
        {
            // Only instances built in code get this list. The data contract serializer creates
            // objects without running constructors, so after reading, StepList is whatever the
            // file held, or null if the element is absent.
            StepList = new List<AssayStep>();
        }
        public AssayStep this[int index]
        {
            get
            {
                // The indexer, the enumeration and Count all go straight to StepList. An
                // out-of-range index throws as it does on a List, and a null StepList makes every
                // one of them throw.
                return StepList[index];
            }
            set
            {
                StepList[index] = value;
            }
        }
        public IEnumerator<AssayStep> GetEnumerator()
        {
            return StepList.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return StepList.GetEnumerator();
        }
        public int Count
        {
            get
            {
                // LINQ's Count() on a List returns the list's own count without enumerating it;
                // three stored steps give 3.
                return StepList.Count();
            }
        }
    }

    [DataContract(Name = "AssayStepCycleRunList")]
    public sealed class AssayStepCycleRunCollection : IEnumerable<CycleInstance>
    {
        public AssayStepCycleRunCollection()
        {
            CycleInstanceList = new List<CycleInstance>();
        }
        [DataMember]
        public List<CycleInstance> CycleInstanceList { get; private set; }
        /// <summary>
        /// GetEnumerator is only implemented explicitly, so foreach works through the interfaces,
        /// but calling the method on the class type needs a cast.
        /// </summary>
        IEnumerator<CycleInstance> IEnumerable<CycleInstance>.GetEnumerator()
        {
            return CycleInstanceList.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return CycleInstanceList.GetEnumerator();
        }
    }

    /// <summary>
    /// The class is abstract, so every command in the data must name a concrete type the serializer
    /// knows. KnownType adds DualPartACommand to the known types, so it can be read where a
    /// BaseCommand is declared, as in ChildCommands.
    /// </summary>
    [KnownType(typeof(DualPartACommand))]
    [DataContract]
    public abstract class BaseCommand
    {
        /// <summary>
        /// ChildCommands and UniqueId have private setters and no initializer, and the protected
        /// constructor sets nothing. Both keep their defaults unless deserialization or derived
        /// code fills them.
        /// </summary>
        [DataMember]
        public List<BaseCommand> ChildCommands { get; private set; }
        private CommandType _commandType;
        private int _nameIdentifier;
        [DataMember]
        public bool UseRunningBuffer { get; set; }
        [DataMember]
        public Guid UniqueId { get; private set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Version { get; set; }
        protected BaseCommand()
        {
        }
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
        /// On the base class these virtual flags return a fixed false and throw away any value
        /// assigned to them, so the base always reports and writes false. A subclass must override
        /// both accessors to keep the value a file holds.
        /// </summary>
        [DataMember]
        public virtual bool IsMix { get { return false; } set { } }
        [DataMember]
        public virtual bool IsMixSolutionVariable { get { return false; } set { } }
        [DataMember]
        public virtual bool IsMixFractionVariable { get { return false; } set { } }
        #region Properties needed BUILDERCORE-1255 with IsMix, MixSolution, MixFraction implemented for replacing mix command by positioning objects mixsolutiongroup and mixwellgroup
        [DataMember]
        public PositioningGroup MixSolutionGroup
        {
            get;
            set;
        }
        [DataMember]
        public PositioningGroup MixWellGroup
        {
            get;
            set;
        }
        #endregion Properties needed BUILDERCORE-1255
        #region Properties needed BUILDERCORE-1249 with Predip command replaced by PredipGroup and PredipMixSolutionGroup
        [DataMember]
        public PositioningGroup PredipGroup
        {
            get;
            set;
        }
        [DataMember]
        public PositioningGroup PredipMixSolutionGroup
        {
            get;
            set;
        }
        #endregion Properties needed for BUILDERCORE-1249
        #region Properties needed BUILDERCORE-1417 for methodbuilder customvariables
        [DataMember]
        public virtual bool IsSolutionVariable { get { return false; } set { } }
        [DataMember]
        public virtual bool IsSolutionFlankingVariable { get { return false; } set { } }
        /// <summary>
        /// The solution names follow the same pattern: the base returns a fixed empty string and
        /// ignores every assignment.
        /// </summary>
        [DataMember]
        public virtual string SolutionName { get { return ""; } set { } }
        [DataMember]
        public virtual string SolutionNameFlanking { get { return ""; } set { } }
        [DataMember]
        public virtual bool IsFlankingContactTimeVariable { get { return false; } set { } }
        /// <summary>
        /// The value members, such as FlankingContactTime, Dilution, FlowRate and ContactTime, are
        /// auto properties. Unlike the flags, they hold their assigned values even on the base.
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
        /// IsDissociationTimeVariable is an auto property, unlike the other variable flags, so the
        /// base keeps and writes the value it is given.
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
        public virtual bool UsePredipMixSolutionPosition { get; set; }
        [DataMember]
        public virtual bool IsHighViscosity { get { return false; } set { } }
        [DataMember]
        public virtual int MixWellVolume { get; set; }
        #endregion Properties needed for BUILDERCORE-1417
    }

    /// <summary>
    /// Pairs a channel number with whether that channel is used. Nothing here limits the number's
    /// range or rejects duplicate channels in a step's list.
    /// </summary>
    [DataContract]
    public class ChannelSelection
    {
        [DataMember]
        public bool IsChannelUsed { get; set; }
        [DataMember]
        public int ChannelNumber { get; set; }
    }
}
