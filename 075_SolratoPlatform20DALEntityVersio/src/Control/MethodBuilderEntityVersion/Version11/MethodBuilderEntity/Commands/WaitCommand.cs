using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.Commands
{
   /// <summary>
   /// Contains all parameters and information used for the wait solrato command
   /// </summary>
   [DataContract]
   public sealed class WaitCommand : BaseCommand
   {
      #region Properties
      /// <summary>
      /// The wait time itself is the base WaitTime, a double. Only the variable flag needs an
      /// override so that it is stored.
      /// </summary>
      [DataMember]
      public override bool IsWaitTimeVariable { get; set; }

      [DataMember]
      public bool IsFlowRateEnabled { get; set; }

      #endregion
   }
}
