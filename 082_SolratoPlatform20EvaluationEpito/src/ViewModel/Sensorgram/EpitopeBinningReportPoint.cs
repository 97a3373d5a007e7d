/*
 * Describes a sensorgram report point as three positions on one curve: at the left boundary, at
 * the right boundary and at their midpoint. It has no label, no tooltip and a fixed report point
 * line colour.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles;
using BrushesAndCommon = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Sensorgram
{
    public class EpitopeBinningReportPoint : PropertyChangedNotifier, IChartReportPoint
    {
        public string Label => string.Empty;
        public bool LabelVisible => false;
        public Brush Color => BrushesAndCommon.ChartColors.GetBrushFromColor(BrushesAndCommon.ChartColor.ReportPointLine);

        public Point StartPoint { get; set; }

        public Point CenterPoint { get; set; }

        public Point EndPoint { get; set; }

        public string Tooltip => string.Empty;

        /// <summary>
        /// Returns null for an excluded curve while excluded data is hidden, so callers must skip
        /// nulls. With boundaries 10 and 30, the centre x is 20.
        /// </summary>
        public static EpitopeBinningReportPoint CreateReportPoint(float leftPosition, float rightPosition, ICurveModel curve, bool isExcludedShown)
        {
            if (!isExcludedShown && curve.Markers.Excluded)
            {
                return null;
            }

            var data = curve.XyValues;
            return new EpitopeBinningReportPoint
            {
                StartPoint = GetPoint(leftPosition, data),
                EndPoint = GetPoint(rightPosition, data),
                CenterPoint = GetPoint((leftPosition + rightPosition) / 2d, data)
            };
        }

        /// <summary>
        /// The x value is clamped into the curve's x range before interpolating. A curve without a
        /// known range yields the default point at 0,0.
        /// </summary>
        private static Point GetPoint(double x, Common.CurveMath.XyValues xyValues)
        {
            if (xyValues.XStart == null || xyValues.XEnd == null)
            {
                return new Point();
            }

            x = Math.Min(x, xyValues.XEnd.Value);
            x = Math.Max(x, xyValues.XStart.Value);

            return new Point(x, xyValues.CalculateInterpolatedYIgnoringNan((float)x));
        }

    }
}
