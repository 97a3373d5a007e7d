/*
 * Chooses a cell brush in bin coloring mode: a missing bin id gives the no-data brush, a negative
 * one the no-bin brush, and other ids cycle through the palette.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Styling.Coloring;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface
{
    public class BinColorPalette : IColorPalette<HeatMapColorByParameters>
    {
        public BinColorPalette(IEnumerable<Brush> colors, Brush noBinColor, Brush noDataColor)
        {
            Colors = colors.ToList();
            NoBinColor = noBinColor;
            NoDataColor = noDataColor;
        }

        public List<Brush> Colors { get; }
        public Brush NoBinColor { get; }
        public Brush NoDataColor { get; }

        public Brush GetBrush(HeatMapColorByParameters key)
        {
            // Only bin mode is handled here; any other mode is rejected before the bin id is read.
            if (key.Mode != HeatMapColorByMode.Bin)
            {
                throw new ArgumentException("Can only be called with the Bin key.", nameof(key));
            }
            if (!key.BinId.HasValue)
            {
                return NoDataColor;
            }
            int binId = key.BinId.Value;
            // Ids wrap around the palette: with 5 colors, bin 7 gets Colors[2] and bin 5 reuses
            // Colors[0]. Any id of zero or more needs at least one color, while -1 gets
            // NoBinColor.
            return binId >= 0 ? Colors[binId%Colors.Count] : NoBinColor;
        }
    }
}
