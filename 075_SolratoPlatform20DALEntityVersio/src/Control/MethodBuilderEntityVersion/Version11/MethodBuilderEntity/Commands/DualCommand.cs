/*
 * Serializable dual command that overrides base virtual members with auto-properties. Solution,
 * flow rate, concentration flag, molecular weight flag, contact time and predip settings are
 * therefore stored per instance and round-trip through serialization.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.Commands
{
   /// <summary>
   /// Contains all parameters and information used for the dual solrato command
   /// </summary>
   [DataContract]
   public sealed class DualCommand : BaseCommand
   {
      #region Properties
      [DataMember]
      public override bool IsSolutionVariable { get; set; }

      [DataMember]
      public override string SolutionName { get; set; }

      [DataMember]
      public override bool IsFlowRateVariable { get; set; }

      [DataMember]
      public override int FlowRate { get; set; }

      [DataMember]
      public override bool IsConcentrationVariable { get; set; }

      /// <summary>
      /// Declared here, not overridden; null means no concentration was given, and the same holds
      /// for MolecularWeight below.
      /// </summary>
      [DataMember]
      public double? Concentration { get; set; }

      [DataMember]
      public override bool IsMolecularWeightVariable { get; set; }

      [DataMember]
      public double? MolecularWeight { get; set; }

      [DataMember]
      public override bool IsContactTimeVariable { get; set; }

      [DataMember]
      public override int ContactTime { get; set; }

      [DataMember]
      public override bool UsePredipPosition { get; set; }
      #endregion
   }
}
