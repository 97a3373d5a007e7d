/*
 * A single boundary-line flag; the line positions themselves live in
 * CurveGroupSetting.BoundaryLines.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning
{
    public class SensorgramChart
    {
        public bool IsVisibleBoundaryLines { get; set; }
    }
}
