/*
 * What to do when a plate fills; ContinueWithOtherPlateInSameTray is 0, the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity
{
	public enum FullPlateStrategy
	{
		ContinueWithOtherPlateInSameTray,
		ContinueWithSamePlatePositionInNextTray
	}
}
