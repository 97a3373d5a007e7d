/*
 * Supplies brushes for chart groups and tags. Group brushes cycle through a fixed twelve-color
 * palette converted once at type load; tag brushes come from the shared curve palette, offset by
 * half its length.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;

namespace Solrato.Platform20.Evaluation.BinChart.Api
{
    public static class BinChartColors
    {
        private static readonly ChartColor[] GroupColors = new[]
        {
            ChartColor.Black, ChartColor.Red, ChartColor.Blue,
            ChartColor.Green, ChartColor.SeaGreen, ChartColor.Teal,
            ChartColor.Orange, ChartColor.Magenta, ChartColor.ToneSand,
            ChartColor.ToneWarning, ChartColor.ToneRaspberry, ChartColor.ToneJade,
        };

        private static readonly IReadOnlyList<Brush> GroupBrushes = GroupColors.Select(ChartColors.GetBrushFromColor).ToArray();

        /// <summary>
        /// Tag index 0 maps to the curve color at half the curve palette's length.
        /// </summary>
        private static readonly int TagShift = ChartColors.CurveColors.Count() / 2;

        public static Brush GetGroupBrushByIndex(int index)
        {
            // Modulo wraps indices past the palette, so index 13 gives 13 % 12 = 1, the Red brush.
            return GroupBrushes[index % GroupBrushes.Count];
        }

        public static Brush GetTagBrushByIndex(int index)
        {
            return ChartColors.GetBrushFromColor(ChartColors.CurveColorByIndex(index + TagShift));
        }
    }
}
