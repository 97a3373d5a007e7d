/*
 * Abstract data contract for the parameters shared by method commands, serialized with
 * DataContractSerializer. Many flag-style members are virtual, with a getter that returns a fixed
 * value and an empty setter, so the base class writes false or an empty string for them and drops
 * any value read back. A subclass that overrides them with auto-properties makes them stored.
 * ChildCommands lets commands nest. KnownType registers DualPartACommand so it can be deserialized
 * where a BaseCommand is expected.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity
{
   /// <summary>
   /// Base class of all commands, contains the common parameters of a command
   /// </summary>
   [DataContract]
   [KnownType(typeof(DualPartACommand))]
   public abstract class BaseCommand
   {
      private CommandType _commandType;
      private int _nameIdentifier;

      #region Properties

      /// <summary>
      /// No code in this class assigns the list, so it is filled by deserialization or stays unset;
      /// callers adding children must not assume it exists.
      /// </summary>
      [DataMember]
      public List<BaseCommand> ChildCommands { get; private set; }

      [DataMember]
      public bool UseRunningBuffer { get; set; }

      /// <summary>
      /// The setter is private and nothing here assigns it, so the identifier comes from
      /// deserialized data, not from construction.
      /// </summary>
      [DataMember]
      public Guid UniqueId { get; private set; }

      [DataMember]
      public string Name { get; set; }

      [DataMember]
      public string Version { get; set; }

      /// <summary>
      /// Serialized under the element name Type; changing that contract name would stop stored data
      /// from mapping to this property.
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
      /// The empty setter lets the serializer accept the member; values written to it are discarded
      /// unless a subclass overrides it.
      /// </summary>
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
      public PositioningGroup PredipMixSolutionGroup { get; set; }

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
      /// Unlike the flag members around it, this is a virtual auto-property, so the base class
      /// itself stores and serializes the value.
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
      /// The property name differs from its contract name, and stored data uses Fraction.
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
      /// This flag is an auto-property in the base, so it keeps its value even without an override,
      /// unlike the other Is...Variable members.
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

      #endregion
   }
}
