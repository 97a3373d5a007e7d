/*
 * Sort keys for the total volume grid: solution, volume or wells.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public enum TotalVolumeGridSortOrder
    {
        Solution,

        Volume,

        Wells
    }
}
