/*
 * ContinueWithOtherPlateInSameTray is 0, so it is the value an unset field of this type holds.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.PositioningEntity
{
    public enum FullPlateStrategy
    {
        ContinueWithOtherPlateInSameTray,
        ContinueWithSamePlatePositionInNextTray
    }
}
