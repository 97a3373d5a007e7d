/*
 * Holds shared drawing settings for curves and point curves. These are chart colors for included,
 * excluded, median and fit curves and for the KD fill and rim, plus line thicknesses, WPF Size
 * values for point markers and one opacity.
 */
using System.Windows;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation
{
  public static class PresentationConstants
  {
    /// <summary>
    /// Included and excluded curves use the same colors as included and excluded point curves, and
    /// the median curve shares its color with the fit.
    /// </summary>
    public static readonly ChartColor CurveBrushIncluded = ChartColor.Response_R1_FC1;
    public static readonly ChartColor CurveBrushExcluded = ChartColor.Flow_RI_FC1;
    public static readonly ChartColor CurveBrushMedian = ChartColor.Flow_RIV_FC1;
    public static readonly double CurveThickness = 1;
    public static readonly double CurveThicknessWhenHasMarker = 1;          
    public static readonly double CurveThicknessWhenExcluded = 1;          

    public static readonly ChartColor FitColor = ChartColor.Flow_RIV_FC1; 
    public static readonly ChartColor KDInsideColor = ChartColor.KdFilter_ColorFilling;
    public static readonly ChartColor KDOutsideColor = ChartColor.KdFilter_ColorRim;

    public static readonly ChartColor PointCurveBrushIncluded = ChartColor.Response_R1_FC1;
    public static readonly Size PointCurveSize = new Size(5, 5);
    public static readonly ChartColor PointCurveBrushExcluded = ChartColor.Flow_RI_FC1;
    public static readonly Size PointCurveSizeWhenExcluded = new Size(5, 5);
    /// <summary>
    /// A point curve with a marker is drawn at 10 by 10, larger than the 5 by 5 default. The marker
    /// attribute uses 9 by 9 on point curves and 5 by 5 on XY curves.
    /// </summary>
    public static readonly Size PointCurveSizeWhenHasMarker = new Size(10, 10);
    public static readonly Size PointCurveSizeWhenHasMarkerAttributeOnPointCurve = new Size(9, 9);
    public static readonly Size PointCurveSizeWhenHasMarkerAttributeOnXyCurve = new Size(5, 5);
    public static readonly double PointCurveHasMarkerAttributeThickness = 1;
    public static readonly double PointCurveOpacityWhenHasMarkerAttribute = 0.1;
    public static readonly Size PointCurveSizeInjectMarker = new Size(3, 7);
    public static readonly double PointCurveInjectMarkerThickness = 2;
  }
}
