/*
 * Describes a single unlabelled, light grey report point marker placed at a curve's early analyte
 * stability report point. CreateCurveRange has to succeed before the marker is used. It finds the
 * matching report point key, reads that point's time and window, and asks the curve's xy values
 * for the left, center and right positions that fill the three points.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning
{
    public class MachineLearningReferenceCurveReportPoint : PropertyChangedNotifier, IChartReportPoint
    {
        public string Label => string.Empty;
        public bool LabelVisible => false;

        public Brush Color => ChartColors.GetBrushFromColor(ChartColor.LightGrey);

        public Point StartPoint { get; set; }

        public Point CenterPoint { get; set; }
        public Point EndPoint { get; set; }
        public string Tooltip => "Analyte stability early";

        internal bool CreateCurveRange(ICurveModel curve)
        {
            // If no key matches or the curve has no report points, the method returns false and
            // the three points keep their default value of (0,0).
            var key = GetReportPointKey(curve.ReportPoints, "Analyte stability early");
            if (key == null)
            {
                return false;
            }

            // The time is narrowed to float for the location calculation.
            var rpTime = (float)curve.ReportPoints.Time(key);
            var rpWindow = curve.ReportPoints.Window(key);
            var rawXyValues = curve.XyValues;
            var res = rawXyValues.CalculateReportPointLocation(rpTime, rpWindow);
            if (res == null)
            {
                return false;
            }

            StartPoint = new Point(res.LeftPoint.X, res.LeftPoint.Y);
            CenterPoint = new Point(res.CenterPoint.X, res.CenterPoint.Y);
            EndPoint = new Point(res.RightPoint.X, res.RightPoint.Y);

            return true;
        }

        private static ReportPointDataModelKey GetReportPointKey(ReportPoints reportPoints, string type)
        {
            if (reportPoints == null)
            {
                return null;
            }

            // A key qualifies only if it has an injection of type Analyte and its report point
            // type equals the given text. The first qualifying key is used.
            return reportPoints.Keys.FirstOrDefault(k => k.HasInjection && k.InjectionTypeAndIndexModel.InjectionType.Equals(InjectionDataModelType.Analyte)
                                                              && k.ReportPointType.Equals(type));
        }
    }
}
