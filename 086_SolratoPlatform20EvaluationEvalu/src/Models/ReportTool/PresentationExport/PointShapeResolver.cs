using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool.PresentationExport
{
    public class PointShapeResolver
	{

	    /// <summary>
	    /// Point shape of a curve drawn as a single point: excluded runs, shown markers, controls,
	    /// affinity points and right-axis points each get their own shape.
	    /// </summary>
	    public static ChartPointShape ShapeForCurve(ReportCurve curve, bool isAffinityThumbnailType, bool isYRight)
	    {
	        var run = curve as ReportCurveRun;
	        return PointShape(run?.IsExcluded ?? false, false, curve.Markers != null && curve.Markers.Count > 0,
	            run?.IsPositiveOrNegativeControl ?? false, isAffinityThumbnailType, isYRight);
	    }

	    /// <summary>
	    /// Line shape of a curve drawn as a series; any dash style other than solid draws dashed.
	    /// </summary>
	    public static ChartSeriesShape ShapeForCurve(ReportCurve curve)
	    {
	        return string.IsNullOrEmpty(curve.DashStyles) || curve.DashStyles == "Solid" ? ChartSeriesShape.Line : ChartSeriesShape.Dashed;
	    }

	    public static Color ColorForCurve(ReportCurve curve) => ColorConverter.ColorFromWeb(curve.CurveColorRgb);

	    public static Brush BrushForCurve(ReportCurve curve) => ColorConverter.WpfBrushFromWeb(curve.CurveColorRgb);

	    private static ChartPointShape PointShape(bool excluded, bool accepted, bool showMarker, bool isControl, bool isAffinityPoint, bool isRightSidePoint)
	    {
	        if (excluded && showMarker)
	        {
	            return ChartPointShape.PlotPointExcludedWithMarker;
	        }

	        if (excluded)
	        {
	            return ChartPointShape.PlotPointExcluded;
	        }

	        if (isAffinityPoint && showMarker)
	        {
	            return ChartPointShape.AffinityPointWithMarker;
	        }

	        if (isAffinityPoint)
	        {
	            return ChartPointShape.AffinityPoint;
	        }

	        // Accepted ignores showMarker, isControl and isRightSidePoint.
	        if (accepted)
	        {
	            return ChartPointShape.PlotPointAccepted;
	        }

	        if (isRightSidePoint && showMarker)
	        {
	            return isControl ? ChartPointShape.PlotPointControlSecondaryWithMarker : ChartPointShape.PlotPointSecondaryWithMarker;
	        }

	        if (showMarker)
	        {
	            return isControl ? ChartPointShape.PlotPointControlWithMarker : ChartPointShape.PlotPointWithMarker;
	        }

	        if (isRightSidePoint)
	        {
	            return isControl ? ChartPointShape.PlotPointControlSecondary : ChartPointShape.PlotPointSecondary;
	        }

	        return isControl ? ChartPointShape.PlotPointControl : ChartPointShape.PlotPoint;
	    }
	}
}
