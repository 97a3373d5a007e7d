/*
 * Stands in where no well metadata is needed, giving every vial the default colour, an empty
 * tooltip, and no GxP lock, Mix or Return marking.
 */
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Common.Components.Microplate;

namespace Solrato.Platform20.Control.MethodBuilder.Models
{
   public sealed class NullVialMetadataRetriever : IWellMetadataRetriever
   {
      public WellColor GetColor(Vial vial, RackPosition rackPosition)
      {
         return WellColor.DefaultWellColor;
      }

      public string GetTooltip(Vial vial)
      {
         // Returns an empty string, whereas MethodVialMetadataRetriever returns null for vials
         // without a tooltip.
         return string.Empty;
      }

      public bool IsGxpLocked(Vial vial)
      {
         return false;
      }

      public bool IsMix(Vial vial)
      {
         return false;
      }

      public bool IsReturnPosition(Vial vial)
      {
         return false;
      }
   }
}
