/*
 * Four corner directions; BottomLeft is 0 and is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity
{
    public enum PositioningDirection
    {
        BottomLeft, TopLeft, BottomRight, TopRight
    }
}
