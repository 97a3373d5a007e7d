/*
 * Corner directions numbered 0 to 3, starting with BottomLeft.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity
{
    public enum PositioningDirection
    {
        BottomLeft, TopLeft, BottomRight, TopRight
    }
}
