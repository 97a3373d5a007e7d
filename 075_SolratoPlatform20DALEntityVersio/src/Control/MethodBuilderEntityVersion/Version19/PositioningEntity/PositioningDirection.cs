/*
 * Starting corner for positioning: BottomLeft is 0 and the default, TopRight is 3.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity
{
	public enum PositioningDirection
	{
		BottomLeft,
		TopLeft,
		BottomRight,
		TopRight
	}
}
