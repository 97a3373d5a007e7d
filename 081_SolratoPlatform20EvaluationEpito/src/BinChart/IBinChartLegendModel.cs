using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    /// <summary>
    /// The bin chart settings its legend follows.
    /// </summary>
    public interface IBinChartLegendModel
    {
        bool IsTagLayerVisible { get; }
        LegendPlacementLocation LegendPlacementLocation { get; set; }
    }
}
