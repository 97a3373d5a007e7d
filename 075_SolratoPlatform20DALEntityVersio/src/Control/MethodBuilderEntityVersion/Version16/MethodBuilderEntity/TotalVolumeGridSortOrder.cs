/*
 * Lists sort choices, numbered Solution 0, Volume 1 and Wells 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity
{
	public enum TotalVolumeGridSortOrder
	{
		Solution,
		Volume,
		Wells
	}
}
