/*
 * Chooses where placement goes on once a plate is full: another plate in the same tray, or the
 * same plate position in the next tray.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity
{
    public enum FullPlateStrategy
    {
        ContinueWithOtherPlateInSameTray,
        ContinueWithSamePlatePositionInNextTray
    }
}
