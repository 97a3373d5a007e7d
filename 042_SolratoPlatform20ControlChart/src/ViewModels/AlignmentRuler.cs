/*
 * Keeps a line-shaped ruler between the callback's curve minimum and maximum and tells the
 * callback whenever the ruler is moved. Every assignment to Position goes through the base setter,
 * which calls LimitPosition, so any value outside the range lands on the minimum. A move through
 * the textbox, or the end of a drag, then calls AlignmentRulerDragged.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Control.Chart.Enums;

namespace Solrato.Platform20.Control.Chart.ViewModels
{
    public class AlignmentRuler : ChartRuler
    {
        internal AlignmentRuler(IChartRulerCallback callback) : base(ChartCurveShape.Line)
        {
            _callback = callback;
            ChartRulerId = ChartRulerTextboxNames.AlignmentRuler.ToString();
        }

        public double TextBoxPosition
        {
            get => Position;
            set
            {
                Position = value;
                // The value was already limited by the Position setter before the callback hears
                // of the move.
                _callback.AlignmentRulerDragged();
                RaisePropertyChanged(() => TextBoxPosition);
            }
        }

        public override bool IsDragging
        {
            set
            {
                // Only the end of a drag (false) notifies the callback; starting a drag does
                // nothing.
                if (!value)
                    _callback.AlignmentRulerDragged();
            }
        }

        public override bool EnsurePositionWithinLimits()
        {
            var oldPosition = Position;
            Position = LimitPosition(oldPosition);
            // Returns true only when limiting actually moved the ruler.
            return System.Math.Abs(Position - oldPosition) > 0;
        }

        internal override double LimitPosition(double v)
        {
            double max = _callback.RulerCurveMax();
            // A NaN maximum means there is no curve range, so the value passes through unchanged.
            if (double.IsNaN(max))
                return v;
            double min = _callback.RulerCurveMin();
            // Out-of-range values go to the minimum, not to the nearer bound: with min 0 and max
            // 10, a value of 12 becomes 0.
            return v <= max && v >= min ? v : min;
        }

        public bool IsPositionWithinLimit()
        {
            return !double.IsNaN(_callback.RulerCurveMax());
        }


        private readonly IChartRulerCallback _callback;
    }
}
