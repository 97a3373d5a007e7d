/*
 * Serializable command whose overrides turn the base's virtual flags and values into
 * auto-properties, so they keep what is assigned or deserialized. Declaration order does not set
 * the serialized order, because DataMember gives no Order and the members are written
 * alphabetically.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.Commands
{
   [DataContract]
   public sealed class DualPartACommand : BaseCommand
   {
      #region Properties

      [DataMember]
      public override bool IsFlowRateVariable { get; set; }

      [DataMember]
      public override int FlowRate { get; set; }

      [DataMember]
      public override bool IsSolutionVariable { get; set; }

      [DataMember]
      public override string SolutionName { get; set; }

      [DataMember]
      public override bool IsConcentrationVariable { get; set; }

      /// <summary>
      /// Nullable and declared in this class rather than overridden, so it does not depend on any
      /// base member.
      /// </summary>
      [DataMember]
      public double? Concentration { get; set; }

      [DataMember]
      public double? MolecularWeight { get; set; }

      [DataMember]
      public override bool IsMolecularWeightVariable { get; set; }

      [DataMember]
      public override int ContactTime { get; set; }

      [DataMember]
      public override bool IsContactTimeVariable { get; set; }

      [DataMember]
      public override bool UsePredipPosition { get; set; }
      #endregion
   }
}
