namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Styling.Coloring
{
    /// <summary>
    /// What the color of a heat map cell shows.
    /// </summary>
    public enum HeatMapColorByMode
    {
        BlockingCharacteristics,
        Bin,
        Variable
    }
}
