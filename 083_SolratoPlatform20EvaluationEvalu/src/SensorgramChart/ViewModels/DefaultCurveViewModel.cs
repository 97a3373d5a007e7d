/*
 * Holds the display state of one chart curve: colour, shape, visibility, selectability, sample
 * data, and a tooltip text produced on demand. Colour, shape, visibility and points raise change
 * notifications for the chart view, and assigning points also recomputes the data bounds.
 */
using System;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels
{
    public class DefaultCurveViewModel : PropertyChangedNotifier, IChartCurve
    {
        public const string NoTooltip = null;

        private readonly Func<string> _tooltipProvider;

        /// <summary>
        /// The provider is called on every read, so the text reflects the state at the time of
        /// reading rather than a value fixed at construction.
        /// </summary>
        public string Tooltip => _tooltipProvider();
        public bool IsSelectable { get; }

        private Brush _color;
        private ChartCurveShape _shape;
        public Brush Color { get { return _color; } set { SetAndRaise(value, () => Color, ref _color); } }
        public ChartCurveShape Shape { get { return _shape; } set { SetAndRaise(value, () => Shape, ref _shape); } }

        private bool _visible = true;
        public bool Visible { get { return _visible; } set { SetAndRaise(value, () => Visible, ref _visible); } }

        public CurveDataBounds CurveDataBounds { get; private set; }
        private ISampleData _points;

        public ISampleData Points
        {
            get { return _points; }
            set
            {
                _points = value;
                // The bounds are rebuilt before either notification, so listeners reading
                // CurveDataBounds see the bounds of the new points.
                CurveDataBounds = new CurveDataBounds(Points);

                RaisePropertyChanged(() => Points);
                RaisePropertyChanged(() => CurveDataBounds);
            }
        }

        public DefaultCurveViewModel(bool selectable, Func<string> tooltipProvider)
        {
            _tooltipProvider = tooltipProvider;
            IsSelectable = selectable;
        }
    }
}
