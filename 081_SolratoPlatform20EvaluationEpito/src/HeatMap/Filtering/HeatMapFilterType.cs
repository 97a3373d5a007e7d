namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Filtering
{
    /// <summary>
    /// Filtering of the heat map axes; member names match EpitopeBinningHeatMapFilteringSetting.
    /// </summary>
    public enum HeatMapFilterType
    {
        None,
        RemoveEmptyRowsAndColumns
    }
}
