/*
 * ResponseReading is immutable label data: text, font size, position and brush. ResponseRuler is a
 * ruler with a locked state. While locked, it sits at the callback's RightMostPosition and its
 * textbox reads NaN. LimitPosition decides locking: a NaN value, or a value at or past the curve
 * maximum and inside a magnetic zone near the right edge, locks the ruler. The Position getter
 * clamps the stored value on every read, so the ruler follows limits that change in the callback
 * without being reassigned.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Control.Chart.Enums;

namespace Solrato.Platform20.Control.Chart.ViewModels
{
    public class ResponseReading : IChartBoundaryReading
    {
        public string Text { get; }
        public double FontSize { get; }
        public System.Windows.Media.Brush Color { get; }

        public double Position { get; }

        public ResponseReading(string text, double fontSize, double position, System.Windows.Media.Brush color)
        {
            Text = text;
            FontSize = fontSize;
            Position = position;
            Color = color;
        }
    }


    public class ResponseRuler : ChartRuler
    {
        /// <summary>
        /// Starts locked, so TextBoxPosition reads NaN until the ruler is moved off the right edge.
        /// </summary>
        public bool Locked = true;
        #region Magnetism

        /// <summary>
        /// Moves aggressively towards right and then towards curves.
        /// </summary>
        private static double MagneticFactor = 0.03;

        #endregion

        #region Private fields

        private readonly IChartRulerCallback _callback;

        #endregion

        #region Constructor(s)

        internal ResponseRuler(IChartRulerCallback callback)
            : base(ChartCurveShape.Line)
        {
            _callback = callback;
            ChartRulerId = ChartRulerTextboxNames.ResponseRuler.ToString();
        }

        #endregion

        public double TextBoxPosition
        {
            get
            {
                if (!Locked)
                    return Position;
                // While locked, the textbox shows NaN instead of a number.
                return double.NaN;
            }

            set
            {
                // This pass uses aggressive snapping. The Position setter then runs
                // LimitPosition(value, false) on the result, so Locked is computed a second time.
                Position = LimitPosition(value, snapToCurvesOrSideAgressively: true);
                _callback.ResponseRulerMoved();
                RaisePropertyChanged(() => TextBoxPosition);
            }
        }

        public override bool IsDragging
        {
            set
            {
                if (!value)
                {
                    // At the end of a drag, a position at or past the curve maximum locks to the
                    // right edge. The base.PositionUpdated call bypasses the override, so
                    // ResponseRulerMoved is not called here.
                    Position = LimitPosition(Position, snapToCurvesOrSideAgressively: true);
                    base.PositionUpdated();
                }
            }
        }

        #region Overrides and overloads

        public override double Position
        {
            get
            {
                double min = _callback.RulerCurveMin();
                // Clamping is done on read. For example, with a stored value of 120,
                // RightMostPosition 100 and minimum 10, the getter returns 100. A NaN minimum
                // skips the lower bound.
                double limited = System.Math.Min(base.Position, _callback.RightMostPosition());
                return double.IsNaN(min) ? limited : System.Math.Max(min, limited);
            }

            set
            {
                base.Position = value;
                // This calls the base method directly, so a plain Position assignment raises only
                // DummyPositionForUpdate and does not notify ResponseRulerMoved.
                base.PositionUpdated();
            }
        }

        /// <summary>
        /// Get a limited position. This position should be Position, limited by the axis limits, unless it is locked
        /// </summary>
        public double ReadingPosition
        {
            get
            {
                if (!Locked)
                    return System.Math.Max(_callback.RulerCurveMin(), System.Math.Min(this.Position, _callback.RulerCurveMax()));
                return double.NaN;
            }
        }


        public override void PositionUpdated()
        {
            base.PositionUpdated();
            // Unlike the Position setter, this path also tells the callback that the ruler moved.
            _callback.ResponseRulerMoved();
        }

        public override void BoundaryVisibilityUpdated(bool visible)
        {
            if (visible)
            {
                if (Locked)
                {
                    // Assigning Position recomputes Locked through LimitPosition, so the next line
                    // forces it back to true.
                    Position = _callback.RightMostPosition();
                    Locked = true;
                    RaisePropertyChanged(() => TextBoxPosition);
                }
                else
                {
                    EnsurePositionWithinLimits();
                }
            }
        }

        public override bool EnsurePositionWithinLimits()
        {
            // Reading Position applies the getter's clamp, and writing it back stores that clamped
            // value. The method returns true if the value read back afterwards differs.
            var oldPosition = Position;
            Position = oldPosition;

            return System.Math.Abs(Position - oldPosition) > 0;
        }

        internal override double LimitPosition(double v)
        {
            return LimitPosition(v, false);
        }

        #endregion

        private double LimitPosition(double v, bool snapToCurvesOrSideAgressively)
        {
            double max = _callback.RulerCurveMax();
            if (double.IsNaN(max))
            {
                // Without a curve range, the ruler locks and the value passes through unchanged.
                Locked = true;
                RaisePropertyChanged(() => TextBoxPosition);
                return v;
            }

            // Example with RightMostPosition 100 and maximum 90: the magnetic threshold is 97. A
            // value of 95 stays unlocked and 98 locks. With aggressive snapping the threshold is
            // double.MinValue, so any value of 90 or more locks.
            double vMaxMagnetic = snapToCurvesOrSideAgressively ? double.MinValue : _callback.RightMostPosition() * (1 - MagneticFactor);
            var isLocked = double.IsNaN(v) || (v >= max && v >= vMaxMagnetic);
            if (Locked != isLocked)
            {
                Locked = isLocked;
                RaisePropertyChanged(() => TextBoxPosition);
            }

            // Locked gives the right edge; otherwise the value is clamped to [RulerCurveMin,
            // RightMostPosition].
            return Locked ? _callback.RightMostPosition() : System.Math.Max(_callback.RulerCurveMin(), System.Math.Min(_callback.RightMostPosition(), v));
        }
    }
}
