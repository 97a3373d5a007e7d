using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.Commands
{
   /// <summary>
   /// Contains all parameters and information used for the regeneration solrato command
   /// </summary>
   [DataContract]
   public sealed class RegenerationCommand : BaseCommand
   {
      #region Properties

      /// <summary>
      /// True if the solution position should be taken from predip section
      /// </summary>
      [DataMember]
      public override bool UsePredipPosition { get; set; }

      /// <summary>
      /// The regeneration command stores the solution, contact time, viscosity and flow rate.
      /// Concentration and molecular weight stay at the base values.
      /// </summary>
      [DataMember]
      public override bool IsSolutionVariable { get; set; }

      [DataMember]
      public override string SolutionName { get; set; }

      [DataMember]
      public override int ContactTime { get; set; }

      [DataMember]
      public override bool IsContactTimeVariable { get; set; }

      /// <summary>
      /// The base getter always returns false. This override is the only place in these files where
      /// high viscosity can be kept.
      /// </summary>
      [DataMember]
      public override bool IsHighViscosity { get; set; }

      [DataMember]
      public override int FlowRate { get; set; }

      [DataMember]
      public override bool IsFlowRateVariable { get; set; }    
      #endregion
   }
}
