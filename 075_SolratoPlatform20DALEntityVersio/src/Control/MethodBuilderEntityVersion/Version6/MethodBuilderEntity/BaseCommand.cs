/*
 * Abstract serializable base for method commands. It holds identity, type, flow-cell selection,
 * custom variables and positioning groups, plus a wide set of virtual solution, mixing, timing and
 * flow settings. Most virtual flags and names here have a constant getter and an empty setter, so
 * a subclass stores a real value only by overriding the member with an auto-property. Grouped
 * commands nest through ChildCommands, which the serializer can fill with the known subtypes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity
{
    /// <summary>
    /// The KnownType entry lets the serializer read and write a DualPartACommand wherever a
    /// BaseCommand is declared, such as the items of ChildCommands.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DualPartACommand))]
    public abstract class BaseCommand
    {
        /// <summary>
        /// Backing fields that CommandType and NameIdentifier read and write directly, so those
        /// properties behave like auto-properties.
        /// </summary>
        private CommandType _commandType;
        private int _nameIdentifier;

        /// <summary>
        /// Used if the command represents a grouped command.
        /// </summary>
        [DataMember]
        public List<BaseCommand> ChildCommands { get; private set; }

        /// <summary>
        /// The setter is private and nothing in this class assigns the value. It keeps its default
        /// until the serializer, which can use private setters, fills it in.
        /// </summary>
        [DataMember]
        public Guid UniqueId { get; private set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Serialized under the wire name "Type". Renaming the property is harmless, but changing
        /// that Name breaks reading stored data.
        /// </summary>
        [DataMember(Name = "Type")]
        public CommandType CommandType { get { return _commandType; } set { _commandType = value; } }

        [DataMember]
        public int NameIdentifier { get { return _nameIdentifier; } set { _nameIdentifier = value; } }

        [DataMember]
        public FlowCellSelectionType FlowCellSelection { get; set; }

        /// <summary>
        /// Custom variables provided by the user that can be used as values.
        /// </summary>
        [DataMember]
        public List<CustomVariable> CustomVariables { get; set; }

        [DataMember]
        public PositioningGroup PositioningGroup { get; set; }

        /// <summary>
        /// The mix solution, if used.
        /// </summary>
        [DataMember]
        public string MixSolution { get; set; }

        /// <summary>
        /// Indicates if a command uses the mixing tool.
        /// </summary>
        [DataMember]
        public virtual bool IsMix { get { return false; } set { } }

        /// <summary>
        /// Indicates if the mixing solution is a variable.
        /// </summary>
        [DataMember]
        public virtual bool IsMixSolutionVariable { get { return false; } set { } }

        /// <summary>
        /// Indicates if the mixing fraction is a variable.
        /// </summary>
        [DataMember]
        public virtual bool IsMixFractionVariable { get { return false; } set { } }

        /// <summary>
        /// The group where to pick the mixing solution from.
        /// </summary>
        [DataMember]
        public PositioningGroup MixSolutionGroup { get; set; }

        /// <summary>
        /// The group where to pick an empty well for mixing.
        /// </summary>
        [DataMember]
        public PositioningGroup MixWellGroup { get; set; }

        /// <summary>
        /// The grouping information for the buffer.
        /// </summary>
        [DataMember]
        public PositioningGroup PredipGroup { get; set; }

        /// <summary>
        /// This and most virtual flags below return a constant and discard any assigned value. A
        /// value read back from stored data is lost unless a subclass overrides the member; for
        /// example, deserializing IsFlowRateVariable as true into a class that doesn't override it
        /// still yields false.
        /// </summary>
        [DataMember]
        public virtual bool IsSolutionVariable { get { return false; } set { } }

        [DataMember]
        public virtual bool IsSolutionFlankingVariable { get { return false; } set { } }

        [DataMember]
        public virtual string SolutionName { get { return ""; } set { } }

        [DataMember]
        public virtual string SolutionNameFlanking { get { return ""; } set { } }

        [DataMember]
        public virtual bool IsFlankingContactTimeVariable { get { return false; } set { } }

        /// <summary>
        /// FlankingContactTime is a virtual auto-property, unlike the fixed flags around it, so it
        /// stores its value even without an override.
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

        /// <summary>
        /// Written and read under the wire name "Fraction", not MixFraction.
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
        /// Unlike the other Is...Variable flags, this one is an auto-property in the base, so it
        /// keeps a set or deserialized value without an override.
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
