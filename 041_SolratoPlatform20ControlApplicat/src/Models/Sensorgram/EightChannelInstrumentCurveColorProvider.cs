/*
 * Maps a spot on a multi-channel instrument to a chart color index derived from its flow channel
 * and flow cell.
 */
using System;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public static class EightChannelInstrumentCurveColorProvider
    {
        public static ChartColor GetCurveColor(SpotModel spot)
        {
            if (spot == null)
            {
                throw new ArgumentNullException("spot");
            }
            // Index is channel minus one plus (cell mod cell count) times channel count. For 8
            // channels and 2 cells, channel 3 in cell 1 gives 2 + 8 = 10, and channel 3 in cell 2
            // wraps to 2.
            return ChartColors.CurveColorByIndex(spot.FlowChannel - 1 + ((spot.FlowCell % spot.FlowCellCount)*spot.FlowChannelCount));
        }
    }
}
