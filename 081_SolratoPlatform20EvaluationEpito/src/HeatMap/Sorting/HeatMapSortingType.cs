namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Sorting
{
    /// <summary>
    /// Order of the heat map axes; member names match EpitopeBinningHeatMapSortingSetting.
    /// </summary>
    public enum HeatMapSortingType
    {
        None,
        GroupByBin
    }
}
