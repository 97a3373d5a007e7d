/*
 * Extension helpers that turn a KinCurveModel into chart curve view models for sample and blank
 * sensorgrams, setting colour, line shape, points and a tooltip that is built on demand. An
 * excluded curve gets the excluded brush and an excluded line style instead of the colour passed
 * in. Markers are drawn only when they are requested and the curve has at least one marker. Blank
 * curves plot their data without blank subtraction and keep their source curve. UpdateColor later
 * recolours an existing sample curve, checking exclusion through a marker provider rather than
 * through the curve's own markers.
 */
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public static class KinCurveViewModel
    {
        public static SampleChartCurve CreateKinCurveViewModelForSampleCurve(this KinCurveModel curve, ChartColor color, bool isCurveMarkersShown, KinCurveTooltip kinCurveTooltip)
        {
            var points = new XyValuesSampleData(curve.XyValues);
            // The tooltip delegate runs only when a tooltip is requested, so it reflects the
            // curve's state at that time.
            var kinCurveViewModel = new SampleChartCurve(curve, true, () => kinCurveTooltip.CreateTooltip(curve))
            {
                Color = SampleCurveColor(curve, color),
                Shape = CurveShape(curve, isCurveMarkersShown),
                Points = points,
                Visible = true
            };
            return kinCurveViewModel;
        }

        private static SolidColorBrush SampleCurveColor(KinCurveModel curve, ChartColor color)
        {
            if (curve.Markers.Excluded)
            {
                return ChartColors.GetBrushFromColor(PresentationConstants.CurveBrushExcluded);
            }
            return ChartColors.GetBrushFromColor(color);
            
        }

        public static IChartCurve CreateKinCurveViewModelForBlankCurve(this KinCurveModel curve, ChartColor color, bool isCurveMarkersShown, KinCurveTooltip kinCurveTooltip)        {
            // Blank curves show the data before blank subtraction, unlike sample curves, which use
            // XyValues directly.
            var points = new XyValuesSampleData(curve.CreateXyValuesNoBlankSubtraction());
            var chartCurve = new KinCurveForBlank(true, () 
                => kinCurveTooltip.CreateTooltipForBlankCurve(curve))
            {
                Color = BlankColor(curve, color),
                Shape = CurveShape(curve, isCurveMarkersShown),
                Points = points,
                Visible = true,
                Curve = curve
            };
            return chartCurve;
        }

        /// <summary>
        /// There are four outcomes. An excluded curve gives LineExcludedWithMarker or LineExcluded,
        /// and an included curve gives LineWithMarker or Line. The marker variant is chosen only
        /// when markers are shown and the curve has any marker.
        /// </summary>
        private static ChartCurveShape CurveShape(KinCurveModel curve, bool isCurveMarkersShown)
        {
            if (curve.Markers.Excluded)
            {
                if (isCurveMarkersShown && curve.Markers.HasCurveAnyMarker())
                {
                    return ChartCurveShape.LineExcludedWithMarker;
                }
                return ChartCurveShape.LineExcluded;
            }
            if (isCurveMarkersShown && curve.Markers.HasCurveAnyMarker())
            {
                return ChartCurveShape.LineWithMarker;
            }
            return ChartCurveShape.Line;
        }

        /// <summary>
        /// Recolours a sample curve after the colour-by choice changed; exclusion keeps the excluded brush.
        /// </summary>
        public static void UpdateColor(SampleChartCurve curve, IMarkerProvider markerProvider, ColorByViewModel colorByViewModel)
        {
            // Exclusion is looked up by CurveKey in the provider, so this can differ from
            // curve.Markers.Excluded, which the create methods use.
            curve.Color = ChartColors.GetBrushFromColor(markerProvider.Excluded(curve.Curve.CurveKey)
                ? PresentationConstants.CurveBrushExcluded
                : colorByViewModel.GetColorForCurve(curve.Curve));
        }

        private static SolidColorBrush BlankColor(KinCurveModel curve, ChartColor color)
        {
            if (curve.Markers.Excluded)
            {
                return ChartColors.GetBrushFromColor(PresentationConstants.CurveBrushExcluded);
            }
            return ChartColors.GetBrushFromColor(color);

        }
    }

    /// <summary>
    /// Blank chart curve that keeps its KinCurveModel. The internal setter lets the creation method
    /// assign it through an object initializer.
    /// </summary>
    internal class KinCurveForBlank : DefaultCurveViewModel
    {
        public KinCurveModel Curve { get; internal set; }
        public KinCurveForBlank(bool selectable, System.Func<string> tooltipProvider) : base(selectable, tooltipProvider)
        {
        }
    }
}
