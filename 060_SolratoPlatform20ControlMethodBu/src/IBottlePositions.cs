/*
 * Tracks what one bottle holds: a row can be checked with CanPlaceRow, placed with SetContent, or
 * removed with EmptyBottle.
 */
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
  public interface IBottlePositions
  {
    RepositioningError CanPlaceRow(PositioningRow row);

    void SetContent(PositioningRow row);

    PositioningVial CurrentContent { get; }

    void EmptyBottle();

    bool ContentChangeAllowed { get; }
  }
}
