/*
 * Holds two change-notifying view models for range lines on a chart. RangeLinesViewModel is a
 * draggable chart boundary line drawn with the reference-line brush, and its Position and Visible
 * setters raise notifications through SetAndRaise. RangeLineViewModel holds an active flag and a
 * float value, and each raises a notification only on a real change.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.ViewModels
{
	public class RangeLinesViewModel : PropertyChangedNotifier, IChartBoundary
    {
        public System.Windows.Media.Brush Color { get; }
        public bool Horizontal { get; }

		public bool IsMouseDragEnabled { get { return true; } }

        public ChartCurveShape Shape { get { return ChartCurveShape.Line; } }

        public string Tooltip { get; } = string.Empty;

	    double _position;
        public double Position
	    {
	        get { return _position; }
	        set { SetAndRaise(value, () => Position, ref _position); }
	    }

	    bool _visible;
	    public bool Visible
	    {
	        get { return _visible; }
	        set { SetAndRaise(value, () => Visible, ref _visible); }
	    }

		public RangeLinesViewModel(float position, bool visible)
		{
			Horizontal = false;
			// Setting these through the properties runs SetAndRaise, so notifications can fire
			// during construction.
			Position = position;
			Visible = visible;
			Color = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon.ChartColors.ReferenceLine;
		}

		public void PositionUpdated() { }
		public double DummyPositionForUpdate { get; set; }
	}

	public class RangeLineViewModel : PropertyChangedNotifier
	{
		public const double Tolerance = 0.001;

		bool _isActive;
		public bool IsActive
		{
			get { return _isActive; }
			set
			{
				if (value == _isActive)
				{
					return;
				}
				_isActive = value;
				RaisePropertyChanged(() => IsActive);
			}
		}

		float _value;
		public float Value
		{
			get { return _value; }
			set
			{
				// Changes of at most Tolerance are dropped without a notification, and the old
				// value is kept. Example: with _value 1.0, setting 1.0005 changes nothing. A
				// series of steps that are each below 0.001 never registers.
				if (System.Math.Abs(value - _value) <= Tolerance)
				{
					return;
				}
				_value = value;
				RaisePropertyChanged(() => Value);
			}
		}
	}
}
