/*
 * Maps each blocking response to a brush for heat-map cells colored by blocking characteristics.
 * The constructor checks that every defined enum value has a brush and only then copies the
 * entries, so a lookup for a defined value cannot miss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Styling.Coloring;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface
{
  internal class BlockingTypeColorPalette : IColorPalette<HeatMapColorByParameters>
  {
    public BlockingTypeColorPalette(IDictionary<EpitopeBinningBlockResponse, Brush> brushes)
    {
      // Any enum value without a brush throws ArgumentException before anything is copied; extra
      // keys pass the check and are copied as well.
      foreach (EpitopeBinningBlockResponse value in Enum.GetValues(typeof(EpitopeBinningBlockResponse)).Cast<EpitopeBinningBlockResponse>())
      {
        if (!brushes.ContainsKey(value))
        {
          throw new ArgumentException("A brush must be specified for every blocking type.", nameof(brushes));
        }
      }

      foreach (KeyValuePair<EpitopeBinningBlockResponse, Brush> kvp in brushes)
      {
        Brushes.Add(kvp.Key, kvp.Value);
      }
    }

    private Dictionary<EpitopeBinningBlockResponse, Brush> Brushes { get; } = new Dictionary<EpitopeBinningBlockResponse, Brush>();

    public Brush GetBrush(HeatMapColorByParameters key)
    {
      // Only parameters in BlockingCharacteristics mode are accepted; any other mode throws
      // ArgumentException instead of returning a brush.
      if (key.Mode != HeatMapColorByMode.BlockingCharacteristics)
      {
        throw new ArgumentException("Color pallete was called with the wrong parameters.");
      }

      return Brushes[key.BlockingType];
    }
  }
}
