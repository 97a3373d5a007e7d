using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public static class CurveColorProvider
    {
        public static ChartColor GetCurveColor(SpotModel spot)
        {
            // Passes no name and no reference cell, so a null spot falls through to the fallback
            // color.
            return GetCurveColor(null, spot, null);
        }

        public static ChartColor GetCurveColor(string curveName, SpotModel spot, int? referenceFlowCell)
        {
            if (spot != null)
            {
                if (spot.FlowChannelCount <= 1)
                {
                    return OneChannelInstrumentCurveColorProvider.GetCurveColor(spot.FlowCell, referenceFlowCell);
                }
                return EightChannelInstrumentCurveColorProvider.GetCurveColor(spot);
            }
            if (!string.IsNullOrEmpty(curveName))
            {
                return NonSensorgramCurveColorProvider.GetCurveColor(curveName);
            }
            return ChartColor.Tertiary002;
        }
    }
}
