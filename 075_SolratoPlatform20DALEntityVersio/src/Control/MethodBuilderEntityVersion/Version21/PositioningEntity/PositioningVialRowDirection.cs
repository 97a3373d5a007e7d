/*
 * Vial fill direction; Column is 0 and so the default, Row is 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity
{
	public enum PositioningVialRowDirection
	{
		Column,
		Row
	}
}
