/*
 * Switches for drawing the selection, cell text and cell marks on the heat map.
 */
namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel
{
  public interface IHeatMapRenderingSettings
  {
    bool ShowSelection { get; }
    bool ShowCellText { get; }
    bool ShowCellMark { get; }
  }
}
