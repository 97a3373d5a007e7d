/*
 * Gives the heat map's size and finds a cell either by its column and row or by the interaction it
 * shows.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap
{
    /// <summary>
    /// The cells of the heat map.
    /// </summary>
    public interface IHeatMapDataSource
    {
        int Width { get; }
        int Height { get; }
        IHeatMapCellData GetCellData(int x, int y);
        IHeatMapCellData GetCellData(InteractionIdentifier interaction);
    }
}
