/*
 * Serializable solvent correction command that stores the number of solutions per cycle, the flow
 * rate and the contact time, each of the last two with its variable flag.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.Commands
{   
/// <summary>
   /// Contains all parameters and information used for the solvent correction classic solrato command
   /// </summary>
   [DataContract]
   public sealed class SolventCorrectionClassicCommand : BaseCommand
   {
      #region Properties

      [DataMember]
      public int NumberOfSolutionsPerCycle { get; set; }

      [DataMember]
      public override int FlowRate { get; set; }

      [DataMember]
      public override bool IsFlowRateVariable { get; set; }

      [DataMember]
      public override int ContactTime { get; set; }

      [DataMember]
      public override bool IsContactTimeVariable { get; set; }

      /// <summary>
      /// The getter always returns true and the setter discards its input, so this flag serializes
      /// as true and cannot be turned off.
      /// </summary>
      [DataMember]
      public override bool IsConcentrationVariable { get { return true; } set { } }

      #endregion
   }
}
