/*
 * Sort keys for a total volume grid: solution, volume or wells.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
    public enum TotalVolumeGridSortOrder
    {
        Solution,
        Volume,
        Wells
    }
}
