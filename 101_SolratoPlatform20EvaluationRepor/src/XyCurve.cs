/*
 * Adapts one report curve to the chart curve interface. It copies the X and Y values, computes the
 * data bounds, and chooses a line shape and brush from the curve's markers, dash style name and
 * exclusion flag. Tooltip, selection colour, selectability and visibility return fixed values. The
 * constructor also rewrites the dash style name on the ReportCurve it is given.
 */
using System.Linq;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;
using ColorConverter = Solrato.Platform20.Evaluation.ReportToolBusiness.Models.ColorConverter;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    internal class XyCurve : PropertyChangedNotifier, IXyCurve
    {
        public double[] XValues { get; }
        public double[] YValues { get; }
        public double LineWidth { get; set; } = 1;  
        public ChartCurveShape Shape { get; }
        public Brush Color { get; }
        public Brush SelectionColor => null;

        // the following are not relevant for Report Tool - but need to be set since the interface requires it:
        public string Tooltip => null;
        public bool IsSelectable => false;
        public bool Visible => true;
        public CurveDataBounds CurveDataBounds { get; }

        public XyCurve(ReportCurve c, bool excluded)
        {
            XValues = c.XValues.ToArray();
            YValues = c.YValues.ToArray();

            // Infinite and NaN Y values are left out of the bounds; if none remain, both Y bounds
            // are NaN. Example: Y values [1, infinity, NaN, 3] give yMin 1 and yMax 3. The X
            // bounds use all X values, and Min throws on an empty X array.
            var finiteValues = c.YValues.Where(v => !double.IsInfinity(v) && !double.IsNaN(v)).ToArray();
            var yMin = finiteValues.Any() ? finiteValues.Min() : double.NaN;
            var yMax = finiteValues.Any() ? finiteValues.Max() : double.NaN;
            CurveDataBounds =
                new CurveDataBounds(XValues.Min(), yMin, XValues.Max(), yMax);
            

            // Finds a static property of DashStyles whose name matches the curve's dash style
            // text. The lookup runs before the rewrites below, so it reflects the name as
            // supplied.
            var defaultDashStyle = typeof(DashStyles).GetProperties().FirstOrDefault(s => s.Name == c.DashStyles);
            
            if (c.Markers?.Any() == true)
            {
                Shape = excluded
                    ? ChartCurveShape.LineExcludedWithMarker
                    : ChartCurveShape.LineWithMarker;
            }
            else
            {
                Shape = excluded ? ChartCurveShape.LineExcluded : ChartCurveShape.Line;
            }

            // These two branches write the new name onto the passed-in ReportCurve, so the
            // caller's object changes too.
            if (Shape == ChartCurveShape.LineWithMarker)
            {
                c.DashStyles = "SolidWithMarker";
            }
            
            if (Shape == ChartCurveShape.LineExcluded)
            {
                c.DashStyles = "Dash";
            }

            // When set, this replaces the shape chosen above with one derived from the dash style
            // name, which may have just been overwritten. An excluded curve with markers keeps its
            // shape.
            if (defaultDashStyle != null && Shape != ChartCurveShape.LineExcludedWithMarker)
            {
                Shape = ReportToolBoundaryLine.GetDashStyle(c.DashStyles);
            }

            // Excluded curves all use one shared excluded brush, whatever their CurveColorRgb.
            if (excluded)
            {
                Color = ChartColors.GetBrushFromColor(PresentationConstants.CurveBrushExcluded);
            }
            else
            {
                Color = ColorConverter.WpfBrushFromWeb(c.CurveColorRgb);
            }
        }
    }
}
