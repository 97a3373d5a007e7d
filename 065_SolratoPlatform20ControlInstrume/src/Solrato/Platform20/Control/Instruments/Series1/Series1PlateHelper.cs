/*
 * Renames plate definitions by list position, giving "Plate n" to odd positions and "Rack n" to
 * even ones.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MethodBuilderModel.Interfaces;

namespace Solrato.Platform20.Control.Instruments.Series1
{
  public class Series1PlateHelper : IPlateHelper
  {
    public void FixPlateNames(IEnumerable<PlateDefinition> plateDefinitions)
    {
      var plateCounter = 1;
      var rackCounter = 1;
      var definitions = plateDefinitions.ToList();

      // Four definitions become Plate 1, Rack 1, Plate 2, Rack 2. The names land on the caller's
      // objects, since the list holds the same references.
      for (var x = 1; x <= definitions.Count(); x++)
      {
        if (x % 2 == 0)
        {
          definitions[x-1].PlateName = $"Rack {rackCounter++}";
        }
        else
        {
          definitions[x-1].PlateName = $"Plate {plateCounter++}";
        }
      }
    }
  }
}
