/*
 * Heat map ordering: by cycle (0) or by bin (1).
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning
{
    public enum HeatMapSortingType
    {
        ByCycle,
        ByBin
    }
}
