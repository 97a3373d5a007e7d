using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.Common.Components.Microplate;

namespace Solrato.Platform20.Control.MethodBuilderModel.PosSettings
{
  /// <summary>
  /// Interface for getting colors for groups for general microplate display
  /// </summary>
  public interface IGroupColorProvider
  {
    /// <summary>
    /// Returns one well color per group for the general microplate display, unlike IColorsProvider,
    /// which returns a color set.
    /// </summary>
    WellColor GetColorFor(PositioningGroup group);
  }
}
