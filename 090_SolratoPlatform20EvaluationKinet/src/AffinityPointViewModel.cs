/*
 * Represents one point of an affinity curve on a chart, implementing IChartPoint with fixed
 * visibility and no label. The color comes from the curve's excluded flag or the shared
 * CurveColorMap. The shape depends on whether markers are shown and whether the curve has any
 * marker.
 */
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    /// <summary>
    /// One point on the affinity chart, tied to its curve; shape is fixed at construction and
    /// color changes only through UpdateColor.
    /// </summary>
    public class AffinityPointViewModel : PropertyChangedNotifier, IChartPoint
    {
        private readonly CurveColorMap _curveColors;

        public ICurveModel Curve { get; }
        public Point Point { get; }
        /// <summary>
        /// Defaults to true; it is the only IChartPoint member here that can be changed from
        /// outside after construction.
        /// </summary>
        public bool IsSelectable { get; set; } = true;

        public Brush Color { get; private set; }
        public ChartPointShape Shape { get; }
        public bool Visible => true;
        public string Tooltip { get; }
        public IChartLabel Label { get; } = NoLabel.NoLabelInstance;

        public AffinityPointViewModel(ICurveModel curve, Point point, CurveColorMap curveColors, string toolTip, bool isCurveMarkersShown)
        {
            _curveColors = curveColors;
            Curve = curve;
            Point = point;
            Color = CurveColor();
            Shape = CurveShape(isCurveMarkersShown);
            Tooltip = toolTip;
        }

        /// <summary>
        /// Recomputes the color from the current excluded flag and color map. Shape is not
        /// recomputed, so a change in markers needs a new point.
        /// </summary>
        public void UpdateColor()
        {
            Color = CurveColor();
            RaisePropertyChanged(() => Color);
        }

        private ChartPointShape CurveShape(bool isCurveMarkersShown)
        {
            // Both conditions are required: with markers hidden, a curve that has markers still
            // gets the plain point shape.
            if (isCurveMarkersShown && Curve.Markers.HasCurveAnyMarker())
            {
                return ChartPointShape.AffinityPointWithMarker;
            }

            return ChartPointShape.AffinityPoint;
        }

        private SolidColorBrush CurveColor()
        {
            // An excluded curve always gets the fixed excluded brush, whatever the color map holds
            // for it.
            if (Curve.Markers.Excluded)
            {
                return ChartColors.GetBrushFromColor(PresentationConstants.PointCurveBrushExcluded);
            }

            return ChartColors.GetBrushFromColor(_curveColors.FindColor(Curve));
        }
    }
}
