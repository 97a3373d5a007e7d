using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.Commands
{
   /// <summary>
   /// Contains all parameters and information used for the wash solrato command
   /// </summary>
   [DataContract]
   public sealed class WashCommand : BaseCommand
   {
      #region Properties

      /// <summary>
      /// A wash stores only the solution and its variable flag. Flow rate and contact time keep
      /// their base behaviour.
      /// </summary>
      [DataMember]
      public override bool IsSolutionVariable { get; set; }

      [DataMember]
      public override string SolutionName { get; set; }

      #endregion
   }
}
