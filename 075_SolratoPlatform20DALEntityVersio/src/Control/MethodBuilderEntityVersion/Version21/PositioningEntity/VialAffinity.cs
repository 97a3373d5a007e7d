/*
 * Vial size preference; Small is 0 and so the default, Large is 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity
{
	public enum VialAffinity
	{
		Small,
		Large
	}
}
