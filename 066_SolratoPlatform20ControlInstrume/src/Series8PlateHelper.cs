/*
 * Renames each plate in enumeration order to "Plate 1", "Plate 2" and so on, replacing existing
 * names and restarting at 1 every call.
 */
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MethodBuilderModel.Interfaces;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.Instruments.Series8
{
  public class Series8PlateHelper : IPlateHelper
  {
    public void FixPlateNames(IEnumerable<PlateDefinition> plateDefinitions)
    {
      int i = 1;
      foreach (PlateDefinition plateDefinition in plateDefinitions)
      {
        plateDefinition.PlateName = $"Plate {i++}";
      }
    }
  }
}
