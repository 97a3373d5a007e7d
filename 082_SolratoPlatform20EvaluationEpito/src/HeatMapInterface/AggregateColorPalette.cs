/*
 * Routes each brush request to one of several palettes: the mapper turns the color parameter into
 * a key, and the palette stored under that key gets the unchanged parameter. The entries are
 * copied into a private dictionary, and a mapped key with no palette throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface
{
  internal class AggregateColorPalette<TKey, TColorParameter> : IColorPalette<TColorParameter>
  {
    public AggregateColorPalette(IDictionary<TKey, IColorPalette<TColorParameter>> palettes, Func<TColorParameter, TKey> mapper)
    {
      foreach (KeyValuePair<TKey, IColorPalette<TColorParameter>> kvp in palettes)
      {
        Palettes.Add(kvp.Key, kvp.Value);
      }

      Mapper = mapper;
    }

    private Func<TColorParameter, TKey> Mapper { get; }
    private Dictionary<TKey, IColorPalette<TColorParameter>> Palettes { get; } = new Dictionary<TKey, IColorPalette<TColorParameter>>();

    public Brush GetBrush(TColorParameter key)
    {
      return Palettes[Mapper(key)].GetBrush(key);
    }
  }
}
