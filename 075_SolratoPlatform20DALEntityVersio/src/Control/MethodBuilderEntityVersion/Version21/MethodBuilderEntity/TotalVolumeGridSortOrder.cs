/*
 * Sort keys for a total volume grid: Solution 0, Volume 1, Wells 2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity
{
	public enum TotalVolumeGridSortOrder
	{
		Solution,
		Volume,
		Wells
	}
}
