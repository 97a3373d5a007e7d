/*
 * Returns the group colors for a positioning group, unlike IGroupColorProvider, which returns one
 * well color.
 */
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.Common.Components.Microplate;

namespace Solrato.Platform20.Control.MethodBuilderModel.PosSettings
{
  /// <summary>
  /// Factory interface for colors
  /// </summary>
  public interface IColorsProvider
  {
    GroupColors GetColors(PositioningGroup group);
  }
}
