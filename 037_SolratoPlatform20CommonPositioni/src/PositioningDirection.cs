/*
 * Lists four start corners, each pairing bottom or top with left or right.
 */
namespace Solrato.Platform20.Common.Positioning {
    public enum PositioningDirection {
        BottomLeft,
        TopLeft,
        BottomRight,
        TopRight
    }
}
