/*
 * Adapts one curve model to the chart: its xy values become the sample points, and its marker
 * state decides colour, line shape and visibility. An excluded curve gets a fixed excluded brush
 * and an excluded line shape; otherwise the colour comes from the colour-by settings. Whether
 * marker symbols and excluded data are shown follows the show/hide callback. Equality and hash
 * code depend only on the wrapped curve, so two view models of the same curve compare equal.
 */
using System;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels
{
    public class SensorgramCurveViewModel : DefaultCurveViewModel
    {
        private readonly ColorByViewModel _colorByViewModel;
        private readonly IShowHideMarkersCallback _showHideMarkersCallback;

        public ICurveModel Curve { get; }

        public SensorgramCurveViewModel(ICurveModel curve, ColorByViewModel colorByViewModel, bool selectable, Func<string> tooltipProvider, IShowHideMarkersCallback showHideMarkersCallback)
            : base(selectable, tooltipProvider)
        {
            _colorByViewModel = colorByViewModel;
            _showHideMarkersCallback = showHideMarkersCallback;

            Curve = curve;
            // Assigning Points also computes the curve's data bounds in the base class.
            Points = new XyValuesSampleData(curve.XyValues);

            UpdateMarkers();
        }

        protected bool Equals(SensorgramCurveViewModel other)
        {
            // Delegates to the curve's own equality, which matches GetHashCode below.
            return Equals(Curve, other.Curve);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is SensorgramCurveViewModel other && Equals(other);
        }

        public override int GetHashCode()
        {
            return Curve?.GetHashCode() ?? 0;
        }

        public void UpdateMarkers()
        {
            UpdateColor();
            Shape = ShapeForCurve();
            UpdateVisibility();
        }

        private ChartCurveShape ShapeForCurve()
        {
            // There are four shapes: excluded or not, each with or without markers. Markers count
            // only if the curve has any and markers are currently shown.
            if (Curve.Markers.Excluded)
            {
                if (Curve.Markers.HasCurveAnyMarker() && _showHideMarkersCallback.IsCurveMarkersShown)
                {
                    return ChartCurveShape.LineExcludedWithMarker;
                }

                return ChartCurveShape.LineExcluded;
            }

            if (Curve.Markers.HasCurveAnyMarker() && _showHideMarkersCallback.IsCurveMarkersShown)
            {
                return ChartCurveShape.LineWithMarker;
            }

            return ChartCurveShape.Line;
        }

        public void UpdateColor()
        {
            var color = Curve.Markers.Excluded ? PresentationConstants.CurveBrushExcluded : _colorByViewModel.GetColorForCurve(Curve);
            Color = ChartColors.GetBrushFromColor(color);
        }

        public void UpdateVisibility()
        {
            // An excluded curve stays visible while excluded data is shown, and an included curve
            // is always visible.
            Visible = _showHideMarkersCallback.IsExcludedDataShown || Curve.Markers.Included;
        }
    }
}
