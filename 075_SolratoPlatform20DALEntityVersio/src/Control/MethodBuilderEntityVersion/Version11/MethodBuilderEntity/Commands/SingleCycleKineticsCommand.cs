/*
 * Serializable single-cycle-kinetics command whose overrides make the solution, molecular weight,
 * contact time, flow rate and dissociation time members stored auto-properties. The KnownType
 * attributes register the channel cycle data types so the serializer can resolve them wherever
 * they appear in this command's object graph.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.Commands
{
   /// <summary>
   /// Contains all parameters and information used for a single-cycle-kinetics solrato command
   /// </summary>
   [DataContract]
   [KnownType(typeof(CommandChannelCycleData))]
   // ReSharper disable once CSharpWarnings::CS1591
   [KnownType(typeof(CommandChannelCycleDataMapped))]
   [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
   public sealed class SingleCycleKineticsCommand : BaseCommand
   {
      #region Properties

      /// <summary>
      /// Amount of concentration points per cycle.
      /// </summary>
      [DataMember]
      public int ConcentrationsPerCycle { get; set; }

      [DataMember]
      public override bool IsSolutionVariable { get; set; }

      [DataMember]
      public override bool IsMolecularWeightVariable { get; set; }

      /// <summary>
      /// This class declares no Concentration member; MolecularWeight is nullable, and null means
      /// no value was set.
      /// </summary>
      [DataMember]
      public double? MolecularWeight { get; set; }

      [DataMember]
      public override string SolutionName { get; set; }

      [DataMember]
      public override int ContactTime { get; set; }

      [DataMember]
      public override bool IsContactTimeVariable { get; set; }

      [DataMember]
      public override int FlowRate { get; set; }

      [DataMember]
      public override bool IsFlowRateVariable { get; set; }

      /// <summary>
      /// The overrides keep the dissociation time and its variable flag as stored values on this
      /// command.
      /// </summary>
      [DataMember]
      public override int DissociationTime { get; set; }

      [DataMember]
      public override bool IsDissociationTimeVariable { get; set; }

      #endregion
   }
}
