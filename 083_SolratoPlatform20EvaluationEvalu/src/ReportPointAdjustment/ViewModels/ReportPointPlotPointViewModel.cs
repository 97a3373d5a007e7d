/*
 * Wraps one report point as a chart point whose colour comes from its display type and whose shape
 * comes from the curve's markers and exclusion state. The position is fixed at construction.
 * Colour, shape and visibility are recomputed by UpdateColor and UpdateMarkers and announced
 * through property change notifications.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using System.Windows;
using System.Windows.Media;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.ViewModels
{
    public class ReportPointPlotPointViewModel : PropertyChangedNotifier, IChartPoint
    {
        private readonly ReportPointDisplayType _displayType;
        private readonly ICurveTooltip _curveTooltip;

        public ReportPointModel ReportPoint { get; }

        public IChartLabel Label { get; } = NoLabel.NoLabelInstance;

        private bool _visible;
        private Brush _color;
        private ChartPointShape _shape;

        public Point Point { get; }

        public bool IsSelectable => true;

        /// <summary>
        /// The tooltip is rebuilt from the curve model on every read rather than stored.
        /// </summary>
        public string Tooltip => _curveTooltip.CreateTooltip(ReportPoint.CurveModel);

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
        /// <summary>
        /// Backing fields are set directly, so construction raises no notifications. _displayType
        /// must be assigned before ColorForCurve and PointShape, which read it.
        /// </summary>
        public ReportPointPlotPointViewModel(ReportPointModel reportPoint, Point point, ReportPointDisplayType displayType, ICurveTooltip curveTooltip)
        {
            ReportPoint = reportPoint;
            _displayType = displayType;
            _curveTooltip = curveTooltip;
            _color = ColorForCurve();
            Point = point;
            _shape = PointShape();
            _visible = Visibility();
        }

        public void UpdateColor()
        {
            Color = ColorForCurve();
        }

        /// <summary>
        /// Recomputes shape, colour and visibility after marker or exclusion changes, going through
        /// the property setters so that changes are announced.
        /// </summary>
        public void UpdateMarkers()
        {
            Shape = PointShape();
            Color = ColorForCurve();
            Visible = Visibility();
        }

        /// <summary>
        /// Points are always visible; excluded points are shown through their shape instead.
        /// </summary>
        private static bool Visibility()
        {
            return true;
        }

        private SolidColorBrush ColorForCurve()
        {
            // Each display type has its own brush; a value outside the four cases falls back to
            // the sample colour.
            switch (_displayType)
            {
                case ReportPointDisplayType.PassiveControl:
                    return ChartColors.GetBrushFromColor(ChartColor.PassiveControl);
                case ReportPointDisplayType.NegativeControl:
                    return ChartColors.GetBrushFromColor(ChartColor.RunColorSet10Color7);
                case ReportPointDisplayType.PositiveControl:
                    return ChartColors.GetBrushFromColor(ChartColor.RunColorSet10Color6);
                case ReportPointDisplayType.Sample:
                    return ChartColors.GetBrushFromColor(ChartColor.RunColorSet10Color1);
            }
            return ChartColors.GetBrushFromColor(ChartColor.RunColorSet10Color1);
        }

        private ChartPointShape PointShape()
        {
            // Exclusion is checked first and wins over the control type, so an excluded control
            // gets the excluded shape, or its marker variant when the curve has any marker.
            var hasMarker = ReportPoint.CurveModel.Markers.HasCurveAnyMarker();

            var excluded = ReportPoint.CurveModel.Markers.Excluded;
            if (excluded && hasMarker)
            {
                return ChartPointShape.PlotPointExcludedWithMarker;
            }
            if (excluded)
            {
                return ChartPointShape.PlotPointExcluded;
            }

            // The three control display types share the control shape; only samples fall through
            // to the plain plot point shapes.
            if (_displayType == ReportPointDisplayType.NegativeControl ||
                _displayType == ReportPointDisplayType.PositiveControl || _displayType == ReportPointDisplayType.PassiveControl)
            {
                return hasMarker ? ChartPointShape.PlotPointControlWithMarker : ChartPointShape.PlotPointControl;
            }

            if (hasMarker)
            {
                return ChartPointShape.PlotPointWithMarker;
            }
            return ChartPointShape.PlotPoint;
        }
    }
}
