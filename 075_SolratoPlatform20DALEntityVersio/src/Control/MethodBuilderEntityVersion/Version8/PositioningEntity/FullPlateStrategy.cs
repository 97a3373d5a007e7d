/*
 * Two strategies for a full plate; ContinueWithOtherPlateInSameTray is 0 and is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity
{
    public enum FullPlateStrategy
    {
        ContinueWithOtherPlateInSameTray,
        ContinueWithSamePlatePositionInNextTray
    }
}
