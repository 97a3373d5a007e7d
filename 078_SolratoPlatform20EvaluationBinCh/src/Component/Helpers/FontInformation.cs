/*
 * Reads the visual's font family, font size and DPI scale, then derives a whole-pixel line height
 * and a separator radius offset from them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Solrato.Platform20.Evaluation.BinChart.Component.Helpers
{
    class FontInformation
    {
        public FontFamily FontFamily { get; }
        public double PixelsPerDip { get; }
        public double FontSize { get; }
        public double FontHeight { get; }
        public double SeparatorDeltaRadius { get; }
        public FontInformation(Visual visual)
        {
            FontFamily = ((FontFamily)visual.GetValue(Control.FontFamilyProperty));
            PixelsPerDip = VisualTreeHelper.GetDpi(visual).PixelsPerDip;
            FontSize = (double)visual.GetValue(Control.FontSizeProperty);

            // Rounded up to whole units; e.g. size 12 with line spacing 1.2 gives ceil(14.4) = 15,
            // and separator delta 1.75 * 15 = 26.25.
            FontHeight = Math.Ceiling(FontSize * FontFamily.LineSpacing);
            SeparatorDeltaRadius = ChartConstants.SeparatorDeltaRadiusFactor * FontHeight;
        }
    }
}
