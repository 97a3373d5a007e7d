/*
 * Represents one plotted point of a curve as an observable chart point. Its shape, color,
 * visibility and label are derived from the curve's markers, the plot model's display flags, the
 * color-by settings and a label text callback. The constructor computes them once, UpdateMarkers
 * recomputes all four, and UpdateColor recomputes only the color. The property setters route
 * through SetAndRaise to notify the chart.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public class PlotPointViewModel : PropertyChangedNotifier, IChartPoint
    {
        private readonly ColorByViewModel _colorByViewModel;
        private readonly bool _isControl;
        private readonly Func<string> _labelTextProvider;
        private readonly ICurveTooltip _curveTooltip;
        private readonly bool _isRightSidePoint;
        private readonly PlotModel _plotModel;
        private bool _visible;
        private Brush _color;
        private ChartPointShape _shape;
        /// <summary>
        /// Starts as the no-label instance so that PointDataLabel, called from the constructor, can
        /// read Label.Text before any label is assigned.
        /// </summary>
        private IChartLabel _label = NoLabel.NoLabelInstance;

        public ICurveModel Curve { get; }
        public Point Point { get; }
        public bool IsSelectable => true;
        /// <summary>
        /// Built on each read from the curve, so it reflects the curve's current state.
        /// </summary>
        public string Tooltip => _curveTooltip.CreateTooltip(Curve);

        public bool Visible
        {
            get { return _visible; }
            set { SetAndRaise(value, () => Visible, ref _visible); }
        }

        public Brush Color
        {
            get { return _color; }
            set { SetAndRaise(value, () => Color, ref _color); }
        }

        public ChartPointShape Shape
        {
            get { return _shape; }
            set { SetAndRaise(value, () => Shape, ref _shape); }
        }

        public IChartLabel Label
        {
            get { return _label; }
            set { SetAndRaise(value, () => Label, ref _label); }
        }

        public PlotPointViewModel(ICurveModel curve, Point point, ColorByViewModel colorByViewModel,
            bool isControl, bool isRightSidePoint, PlotModel plotModel, Func<string> labelTextProvider,
            ICurveTooltip curveTooltip)
        {
            _colorByViewModel = colorByViewModel;
            _isControl = isControl;
            _isRightSidePoint = isRightSidePoint;
            _plotModel = plotModel;
            _labelTextProvider = labelTextProvider;
            _curveTooltip = curveTooltip;
            Curve = curve;
            Point = point;
            // These backing fields are set directly, so no change notifications fire during
            // construction. Curve must already be assigned, because each of these helpers reads
            // its markers.
            _shape = PointShape();
            _color = ColorForCurve();
            _visible = Visibility();
            Label = PointDataLabel();
        }

        public void UpdateColor()
        {
            Color = ColorForCurve();
        }

        public void UpdateMarkers()
        {
            Shape = PointShape();
            Color = ColorForCurve();
            Visible = Visibility();
            Label = PointDataLabel();
        }

        private IChartLabel PointDataLabel()
        {
            var labelText = _labelTextProvider();
            if (string.IsNullOrEmpty(labelText))
            {
                return NoLabel.NoLabelInstance;
            }
            // Reuses the current label when its text is unchanged and it is visible, so
            // UpdateMarkers keeps the same instance instead of replacing it.
            if (Label != null && Label.Text.Equals(labelText) && Label.Visible)
            {
                return Label;
            }
            return new EvaluationPointLabel(labelText);
        }

        private bool Visibility()
        {
            // A point is hidden only when the curve has no included marker and the model hides
            // excluded data.
            var hasAnMarker = Curve.Markers.Included;
            return _plotModel.IsExcludedDataShown || hasAnMarker;
        }

        private SolidColorBrush ColorForCurve()
        {
            // Excluded curves always use the fixed excluded brush, whatever the color-by setting
            // is.
            var drawColor = Curve.Markers.Excluded
                ? PresentationConstants.CurveBrushExcluded
                : _colorByViewModel.GetColorForCurve(Curve);
            return ChartColors.GetBrushFromColor(drawColor);
        }

        private ChartPointShape PointShape()
        {
            // Precedence is excluded first, then right-side (secondary), then primary. Marker
            // variants apply only when the curve has any marker and the model shows curve markers.
            // The control flag is ignored for excluded points. For example, an excluded control
            // point with markers shown gives PlotPointExcludedWithMarker, and a right-side control
            // point without markers gives PlotPointControlSecondary.
            var showMarkerShape = Curve.Markers.HasCurveAnyMarker() && _plotModel.IsCurveMarkersShown;
            var excluded = Curve.Markers.Excluded;

            if (excluded && showMarkerShape) return ChartPointShape.PlotPointExcludedWithMarker;
            if (excluded) return ChartPointShape.PlotPointExcluded;
            if (_isRightSidePoint)
            {
                if (showMarkerShape) return _isControl ? ChartPointShape.PlotPointControlSecondaryWithMarker : ChartPointShape.PlotPointSecondaryWithMarker;
                return _isControl ? ChartPointShape.PlotPointControlSecondary : ChartPointShape.PlotPointSecondary;
            }
            if (showMarkerShape) return _isControl ? ChartPointShape.PlotPointControlWithMarker : ChartPointShape.PlotPointWithMarker;
            return _isControl  ? ChartPointShape.PlotPointControl : ChartPointShape.PlotPoint;
        }
    }
}
