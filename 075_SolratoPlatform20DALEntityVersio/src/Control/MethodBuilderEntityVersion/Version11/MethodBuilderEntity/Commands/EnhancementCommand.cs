/*
 * Serializable enhancement command that overrides base virtual members with auto-properties.
 * Solution, flow rate, concentration and molecular weight flags, contact time and the predip
 * choice are therefore stored and survive serialization.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.Commands
{
   [DataContract]
   public sealed class EnhancementCommand : BaseCommand
   {
      #region Properties

      [DataMember]
      public override bool IsSolutionVariable { get; set; }

      [DataMember]
      public override string SolutionName { get; set; }

      [DataMember]
      public override int FlowRate { get; set; }

      [DataMember]
      public override bool IsFlowRateVariable { get; set; }

      [DataMember]
      public override bool IsConcentrationVariable { get; set; }

      [DataMember]
      public override bool IsMolecularWeightVariable { get; set; }

      /// <summary>
      /// Declared in this class rather than overridden; a null value means no concentration was
      /// set, and MolecularWeight below works the same way.
      /// </summary>
      [DataMember]
      public double? Concentration { get; set; }

      [DataMember]
      public double? MolecularWeight { get; set; }

      [DataMember]
      public override int ContactTime { get; set; }

      [DataMember]
      public override bool IsContactTimeVariable { get; set; }

      [DataMember]
      public override bool UsePredipPosition { get; set; }
      #endregion
   }
}
