namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity
{
   /// <summary>
   /// Describes a plate used in the positioning.
   /// </summary>
   public class PlateDefinition
   {
      /// <summary>
      /// Gets or sets the type of the plate.
      /// </summary>
      public string PlateType { get; set; }

      /// <summary>
      /// Gets or sets the name of the plate.
      /// </summary>
      public string PlateName { get; set; }
   }
}
