/*
 * Looks up the pen used to outline a cell for a palette key.
 */
using System.Windows.Media;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface
{
  public interface IOutlinePalette<TPaletteKey>
  {
    Pen GetPen(TPaletteKey key);
  }
}
