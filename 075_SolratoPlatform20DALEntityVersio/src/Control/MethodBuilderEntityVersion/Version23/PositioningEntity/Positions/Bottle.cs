/*
 * Bottle choices numbered from zero: None is 0 and NoViablePosition is 4.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity.Positions
{
	public enum Bottle
	{
		None,
		Water,
		Buffer,
		CustomReagent,
		NoViablePosition
	}
}
