/*
 * Locates the chart span of a curve's "Analyte stability early" report point and exposes its left,
 * center and right points, drawn in the reference-curve color. CreateCurveRange picks the first
 * report point key that has an injection of type Ligand and the matching report point type. It
 * shifts that point's time by the curve's X alignment and lets the XY values compute the location
 * over the report point window. It returns false and leaves the points unchanged when no report
 * point or location is found.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning
{
    internal class ReferenceCurveRange : ICurveRange
    {
        internal bool CreateCurveRange(KinCurveModel curve)
        {
            var model = curve.ReportPoints.GetReportPoint(GetReportPointKey(curve.ReportPoints, "Analyte stability early"));
            if (model == null)
            {
                return false;
            }
            // For example, a report point at 120 on a curve with an X alignment of 5 is located at
            // 125.
            var location = curve.XyValues.CalculateReportPointLocation((float)model.Time + curve.KinCurveAlignment.XAlignment, model.Window);
            if (location == null)
            {
                return false;
            }
            StartPoint = new Point(location.LeftPoint.X, location.LeftPoint.Y);
            CenterPoint = new Point(location.CenterPoint.X, location.CenterPoint.Y);
            EndPoint = new Point(location.RightPoint.X, location.RightPoint.Y);
            return true;
        }

        private static ReportPointDataModelKey GetReportPointKey(ReportPoints reportPoints, string type)
        {
            // A null ReportPoints yields a null key rather than throwing here.
            if (reportPoints == null)
            {
                return null;
            }
            return reportPoints.Keys.FirstOrDefault(k => k.HasInjection && k.InjectionTypeAndIndexModel.InjectionType.Equals(InjectionDataModelType.Ligand) && k.ReportPointType.Equals(type));
        }

        public Brush Color { get { return ChartColors.GetBrushFromColor(ChartColor.ReferenceCurve); } }
        public Point StartPoint { get; private set; }
        public Point CenterPoint { get; private set; }
        public Point EndPoint { get; private set; }
    }
}
