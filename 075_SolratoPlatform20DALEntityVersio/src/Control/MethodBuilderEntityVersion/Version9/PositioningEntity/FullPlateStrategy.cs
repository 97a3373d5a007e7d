/*
 * Full-plate strategies numbered 0 and 1, in declaration order.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity
{
    public enum FullPlateStrategy
    {
        ContinueWithOtherPlateInSameTray,
        ContinueWithSamePlatePositionInNextTray
    }
}
