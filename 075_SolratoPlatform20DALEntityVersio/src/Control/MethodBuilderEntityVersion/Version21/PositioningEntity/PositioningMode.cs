/*
 * Two positioning modes; AutoPosition is 0, so it is the default value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity
{
	public enum PositioningMode
	{
		AutoPosition,
		OnlyAutoPositionNewOrChangedRows
	}
}
