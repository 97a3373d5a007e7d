/*
 * Contracts between a heat-map view and its data: a grid of given width and height hands out
 * per-cell text, tooltip, mark, color key and outline key.
 */
namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface
{
  public interface ICellDataGrid<TColorKey, TOutlineKey>
  {
    int Width { get; }
    int Height { get; }
    ICellData<TColorKey, TOutlineKey> GetData(int x, int y);
  }

  public interface ICellData<TColorKey, TOutlineKey>
  {
    string CellText { get; }
    string Tooltip { get; }
    CellMarkingTypes Mark { get; }
    TColorKey ColorKey { get; }
    TOutlineKey Outline { get; }
  }
}
