/*
 * Adapts a ReportCurve to IXyCurve for charting. It copies the X and Y values and computes data
 * bounds that ignore infinite and NaN Y values. It picks the line shape from the markers, the
 * exclusion flag and the dash-style name, and picks the color either from the excluded brush or
 * from the curve's web color string. Every value is fixed once construction finishes.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    class XyCurve : PropertyChangedNotifier, IXyCurve
    {
        public XyCurve(ReportCurve c, bool excluded)
        {
            // The values are copied into arrays, so the chart does not depend on the source
            // sequences afterwards.
            XValues = c.XValues.ToArray();
            YValues = c.YValues.ToArray();

            // For example, Y values {1, NaN, +Infinity, 5} give a minimum of 1 and a maximum of 5.
            // If no finite Y value exists, both bounds become NaN.
            var yValuesWithoutInfinityAndNaN = c.YValues.Where(v => !double.IsInfinity(v) && !double.IsNaN(v)).ToArray();
            var yMin = yValuesWithoutInfinityAndNaN.Any() ? yValuesWithoutInfinityAndNaN.Min() : double.NaN;
            var yMax = yValuesWithoutInfinityAndNaN.Any() ? yValuesWithoutInfinityAndNaN.Max() : double.NaN;

            // X values are not filtered. At least one X value is required, because Min and Max
            // throw InvalidOperationException on an empty array.
            CurveDataBounds = new CurveDataBounds(
                XValues.Min(),
                yMin,
                XValues.Max(),
                yMax);

            // A null or empty marker list counts as no markers.
            if (c.Markers != null && c.Markers.Any())
            {
                Shape = excluded ? ChartCurveShape.LineExcludedWithMarker : ChartCurveShape.LineWithMarker;
            }
            else
            {
                Shape = excluded ? ChartCurveShape.LineExcluded : ChartCurveShape.Line;
            }

            // if it is a plain line with a known dash type, use its shape
            if (Shape == ChartCurveShape.Line && Array.Find(typeof(DashStyles).GetProperties(), s => s.Name == c.DashStyles) != null)
            {
                // GetDashStyle maps only Dash and DashDot. Any other known name, such as Dot, goes
                // back to a plain Line.
                Shape = GetDashStyle(c.DashStyles);
            }

            // Excluded curves ignore their own color and use the shared excluded brush.
            if (excluded)
            {
                Color = ChartColors.GetBrushFromColor(PresentationConstants.CurveBrushExcluded);
            }
            else
            {
                Color = ReportToolBusiness.Models.ColorConverter.WpfBrushFromWeb(c.CurveColorRgb);
            }
        }

        public double[] XValues { get; }
        public double[] YValues { get; }
        public ChartCurveShape Shape { get; }
        public Brush Color { get; }
        public string Tooltip => null;
        public bool IsSelectable => false;
        public bool Visible => true;
        public CurveDataBounds CurveDataBounds { get; }
        public double LineWidth { get; } = 1;

        private static ChartCurveShape GetDashStyle(string dashStyles)
        {
            switch (dashStyles)
            {
                case "Dash":
                    return ChartCurveShape.MediumDistanceDashed;
                case "DashDot":
                    return ChartCurveShape.LargeDistanceDashed;
                default:
                    return ChartCurveShape.Line;
            }
        }
    }
}
