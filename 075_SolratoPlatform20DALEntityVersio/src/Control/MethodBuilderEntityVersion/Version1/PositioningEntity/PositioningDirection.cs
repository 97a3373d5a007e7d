/*
 * Four corner directions; BottomLeft is 0 and so the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.PositioningEntity
{
    public enum PositioningDirection
    {
        BottomLeft, TopLeft, BottomRight, TopRight
    }
}
