using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity
{
   /// <summary>
   /// Version 2.0 positioning strategy.
   /// Contains groups with the positioning strategy
   /// </summary>
   public class PositioningSettings
   {
      /// <summary>
      /// Gets or sets the full plate strategy.
      /// No longer in use as the number of trays is a separate setting
      /// </summary>
      /// <value>The full plate strategy.</value>
      public FullPlateStrategy FullPlateStrategy { get; set; }

      /// <summary>
      /// Contains the ordered groups that should be used for the creation of the TDM position input list wich is given to
      /// the TDM position strategy presenter.
      /// </summary>
      public List<PositioningGroup> Groups { get; set; }

      /// <summary>
      /// Gets or sets the plate definitions. This list is for informational purposes only.
      /// </summary>
      /// <value>The plate definitions.</value>
      public List<PlateDefinition> PlateDefinitions { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether split of concentration series is prevented. 
      /// if split of concentration series is prevented, all cycles related to a given solution and molecular weight should align on the same tray.
      /// </summary>
      /// <value><c>true</c> if split of concentration series is prevented; otherwise, <c>false</c>.</value>
      public bool PreventSplitOfConcentrationSeries { get; set; }

      /// <summary>
      /// Gets or sets the defined number of trays.
      /// </summary>
      /// <value>The defined number of trays.</value>
      public int DefinedNumberOfTrays { get; set; }
   }
}
