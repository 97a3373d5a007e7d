/*
 * Defines the abstract base for every serialized command, holding shared identity, flow path,
 * positioning and mix settings. Many flags and names are virtual with a fixed getter and an empty
 * setter: the base reports false or an empty string and drops any assignment. A subclass that
 * overrides such a member with an auto-property makes it store values. For example, setting
 * IsWaitTimeVariable to true on a WaitCommand keeps true, while on a WashCommand it reads back
 * false. ChildCommands lets commands nest into a tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity
{
    /// <summary>
    /// Every concrete command type that can appear where a BaseCommand is declared, including
    /// inside ChildCommands, must be listed here, or reading stored data that holds that type
    /// fails.
    /// </summary>
    [KnownType(typeof(AbaCommand))]
    [KnownType(typeof(Immobilization.BaseImmobilizationCommand))]
    [KnownType(typeof(Immobilization.InjectImmobilizationCommand))]
    [KnownType(typeof(Immobilization.LigandAimForImmobilizationCommand))]
    [KnownType(typeof(Immobilization.LigandTestInjectCommand))]
    [KnownType(typeof(Immobilization.WashImmobilizationCommand))]
    [KnownType(typeof(DualCommand))]
    [KnownType(typeof(DualPartACommand))]
    [KnownType(typeof(EnhancementCommand))]
    [KnownType(typeof(AnalyteCommand))]
    [KnownType(typeof(CaptureCommand))]
    [KnownType(typeof(CarryOverCommand))]
    [KnownType(typeof(GeneralCommand))]
    [KnownType(typeof(SingleCycleKineticsCommand))]
    [KnownType(typeof(SolventCorrectionClassicCommand))]
    [KnownType(typeof(RegenerationCommand))]
    [KnownType(typeof(WashCommand))]
    [KnownType(typeof(WaitCommand))]
    [DataContract]
    public abstract class BaseCommand
    {
        /// <summary>
        /// Null on a newly built command: there is no constructor, and the private setter keeps
        /// subclasses from assigning it, so only deserialization fills it.
        /// </summary>
        [DataMember]
        public List<BaseCommand> ChildCommands { get; private set; }

        [DataMember]
        public bool UseRunningBuffer { get; set; }

        /// <summary>
        /// Nothing in this class assigns UniqueId, so a command created in code keeps Guid.Empty
        /// until a value is read from stored data.
        /// </summary>
        [DataMember]
        public Guid UniqueId { get; private set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public string Version { get; set; }

        private CommandType _commandType;
        /// <summary>
        /// Stored under the name Type; keep that Name value when renaming the property so existing
        /// data still maps.
        /// </summary>
        [DataMember(Name = "Type")]
        public CommandType CommandType
        {
            get => _commandType;
            set => _commandType = value;
        }

        private int _nameIdentifier;
        [DataMember]
        public int NameIdentifier
        {
            get => _nameIdentifier;
            set => _nameIdentifier = value;
        }

        [DataMember]
        public FlowPathValue FlowPathValue { get; set; }

        [DataMember]
        public bool IsFixedFlowPathValue { get; set; }

        [DataMember]
        public bool IsFixedFlankingFlowPathValue { get; set; }

        [DataMember]
        public List<MethodBuilderEntity.Commands.CustomVariable> CustomVariables { get; set; }


        [DataMember]
        public PositioningGroup PositioningGroup { get; set; }

        //Mix to dilution part
        [DataMember]
        public string MixSolution { get; set; }

        /// <summary>
        /// In the base, IsMix always reads false and assignments are discarded; a subclass must
        /// override it to hold a value.
        /// </summary>
        [DataMember]
        public virtual bool IsMix { get => false; set { } }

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
        public PositioningGroup PredipMixSolutionGroup { get; set; }
        //Mix to dilution part end


        [DataMember]
        public virtual bool IsSolutionVariable { get => false; set { } }

        [DataMember]
        public virtual bool IsSolutionFlankingVariable { get => false; set { } }

        /// <summary>
        /// The empty string is a fixed default, not a stored value: assignments to a command that
        /// does not override SolutionName are lost.
        /// </summary>
        [DataMember]
        public virtual string SolutionName { get => ""; set { } }

        [DataMember]
        public virtual string SolutionNameFlanking { get => ""; set { } }

        [DataMember]
        public virtual bool IsFlankingContactTimeVariable { get => false; set { } }

        /// <summary>
        /// Unlike the neighbouring flags, the virtual numeric settings such as this one are
        /// auto-properties, so they store values on every command type.
        /// </summary>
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
        /// Stored as Fraction rather than MixFraction.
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
        /// This flag is an auto-property, so unlike the other Is...Variable flags it keeps assigned
        /// values on every command, even without an override.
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
        public virtual bool UsePredipMixSolutionPosition { get; set; }

        [DataMember]
        public virtual bool IsHighViscosity { get => false; set { } }

        [DataMember]
        public virtual int MixWellVolume { get; set; }
    }
}
