using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10
{
   /// <summary>
   /// Root element of the entity hierarchy, which represents the structured
   /// method structure of a method (version 10)
   /// </summary>
   public class MethodBuilderEntityRoot : EntityRoot
   {
      #region Properties

      /// <summary>
      /// Gets or sets the method entity of the version 10 entity root 
      /// </summary>
      public Method MethodEntity { get; set; }

      /// <summary>
      /// Gets or sets the immobilization method entity
      /// </summary>
      public ImmobilizationMethod ImmobilizationMethodEntity { get; set; }

      #endregion
   }
}
