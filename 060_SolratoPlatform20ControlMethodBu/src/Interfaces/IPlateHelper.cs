using System.Collections.Generic;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.MethodBuilderModel.Interfaces
{
  /// <summary>
  /// Helper for plate related naming and definitions
  /// </summary>
  public interface IPlateHelper
  {
    /// <summary>
    /// create the correct names for a given set of plate definitions
    /// </summary>
    /// <param name="plateDefinitions">a list of plate definitions where names need to be generated if empty</param>
    void FixPlateNames(IEnumerable<PlateDefinition> plateDefinitions);
  }
}
