/*
 * Builds the chart markers for the report points on one sensorgram curve. For each selected report
 * point key, the point's time and window are located on the curve's xy values. Each location found
 * becomes a marker with a left, centre and right point, a shared green brush, a label and an
 * optional tooltip. Key selection keeps only points that have an absolute response and, when an
 * active key is given, narrows the set to that key and its reference key.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels
{
    public class SensorgramReportPoint : PropertyChangedNotifier, IChartReportPoint
    {
        private static readonly SolidColorBrush ReportPointColor = ChartColors.GetBrushFromColor(ChartColor.LightForestGreen);

        public static IEnumerable<IChartReportPoint> CreateSensorgramReportPoints(ReportPointDataModelKey reportPoint, ICurveModel senosorgram,
            bool showLabel, bool showTooltip)
        {
            var reportPointKeys = ExtractReportPointKeysForCurve(senosorgram, reportPoint);

            foreach (var reportPointKey in reportPointKeys)
            {
                // Results are produced lazily, one per key whose location is found; keys with no
                // location on the curve are skipped.
                var time = (float)senosorgram.ReportPoints.Time(reportPointKey);
                var window = senosorgram.ReportPoints.Window(reportPointKey);
                var location = senosorgram.XyValues.CalculateReportPointLocation(time, window);
                if (location != null)
                {
                    yield return new SensorgramReportPoint(senosorgram.ReportPoints.GetReportPoint(reportPointKey), "RU", location, showLabel, reportPointKey.Name,
                        ReportPointColor, showTooltip);
                }
            }
        }

        private static IEnumerable<ReportPointDataModelKey> ExtractReportPointKeysForCurve(ICurveModel curveModel, ReportPointDataModelKey activeReportPointKey)
        {
            // With no active key, every report point that has a value is kept. With an active key,
            // that key is kept, and so is its reference key unless the active point is a baseline.
            // Because && binds tighter than ||, the reference case needs all three of its
            // conditions.
            var referenceReportPointKey = activeReportPointKey == null ? null : curveModel.ReportPoints.ReferenceReportPointKey(activeReportPointKey);
            return curveModel.ReportPoints.Keys
                .Where(r => curveModel.ReportPoints.AbsoluteResponse(r).HasValue)
                .Where(reportPointKey => activeReportPointKey == null ||
                                         Equals(reportPointKey, activeReportPointKey) ||
                                         referenceReportPointKey != null &&
                                         Equals(reportPointKey, referenceReportPointKey) &&
                                         !curveModel.ReportPoints.IsBaseline(activeReportPointKey));
        }

        public string Label { get; set; }
        public bool LabelVisible { get; set; }
        public Brush Color { get; set; }
        public string Tooltip { get; set; }

        public Point StartPoint { get; set; }
        public Point CenterPoint { get; set; }
        public Point EndPoint { get; set; }

        public SensorgramReportPoint(ReportPointDataModel reportPoint, string yUnit, ReportPointLocation location, bool isReportPointLabelShown,
            string label, SolidColorBrush reportPointCurveColorBrush, bool showTooltip)
        {
            // Example: an absolute response of 123.456 with no relative response gives "Absolute
            // response: 123.5 RU" and "Relative response: N/A RU", formatted in the current
            // culture. With tooltips off, the text is empty.
            var tooltip = showTooltip
                ? string.Format(CultureInfo.CurrentCulture, "Name: {0}\nAbsolute response: {1:0.0} {2}\nRelative response: {3} {4}",
                    reportPoint.ReportPointDataModelKey.Name,
                    reportPoint.AbsoluteResponse, yUnit, reportPoint.RelativeResponse?.ToString("0.0", NumberFormatInfo.CurrentInfo) ?? "N/A", yUnit)
                : string.Empty;

            LabelVisible = isReportPointLabelShown;
            Label = label;
            Tooltip = tooltip;
            StartPoint = ToPoint(location.LeftPoint);
            CenterPoint = ToPoint(location.CenterPoint);
            EndPoint = ToPoint(location.RightPoint);
            Color = reportPointCurveColorBrush;
        }

        private static Point ToPoint(XyPoint xyPoint)
        {
            // Copies the curve coordinates into a WPF point for the chart.
            return new Point(xyPoint.X, xyPoint.Y);
        }
    }
}
