/*
 * Four corner directions for positioning; BottomLeft is 0 and so the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity
{
    public enum PositioningDirection
    {
        BottomLeft,
        TopLeft,
        BottomRight,
        TopRight
    }
}
