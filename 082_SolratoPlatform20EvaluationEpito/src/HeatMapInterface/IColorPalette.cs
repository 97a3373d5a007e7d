/*
 * Looks up the brush used to fill a cell for a palette key.
 */
using System.Windows.Media;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface
{
  public interface IColorPalette<TPaletteKey>
  {
    Brush GetBrush(TPaletteKey key);
  }
}
