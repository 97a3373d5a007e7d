/*
 * Maps chart values between model coordinates and screen pixels along one axis, either linearly or
 * on a base-10 log scale, and changes the visible range by zooming and panning. The range itself
 * lives on the IChartAxis held in ChartAxis. Writes go through SetAxisMinMax, which orders the
 * bounds and clamps them with FixLimits, and the Min, Max and Size getters re-clamp log axes
 * before reading. Zoom and Translate carry leftover error from one call into the next through
 * fields, and they notify the IAxisZoomedCallback afterwards. AxisTickFinder reads the axis back
 * to place major and minor ticks, which Ticks and MajorTicks return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    public class Axis
    {
        /// <summary>
        /// double.Epsilon is the smallest positive double, so a difference below it means the
        /// values are identical.
        /// </summary>
        private const double Tolerance = double.Epsilon;
        private readonly bool _inverted;
        private readonly IAxisZoomedCallback _callback;
        /// <summary>
        /// Multiplier for the next zoom step that makes up for any size lost to clamping. On linear
        /// axes it stays between 0.5 and 2, and on log axes it is reset to 1.
        /// </summary>
        private double _zoomErrorFactor = 1.0;
        /// <summary>
        /// The part of the model distance asked for by earlier Translate calls that clamping did
        /// not apply. It is added to the next pan.
        /// </summary>
        private double _accumulatedTranslationError;
        /// <summary>
        /// ZoomOut multiplies the visible size by 10/9 (about 1.111), and ZoomIn multiplies it by
        /// 9/10.
        /// </summary>
        private const double ZoomFactor = 10.0 / 9.0;
        /// <summary>
        /// On log axes, reading this getter can rewrite the stored range through CheckLogLimit.
        /// </summary>
        public double Min
        {
            get
            {
                if (ChartAxis.IsLogarithmic)
                    CheckLogLimit();
                return ChartAxis.CurrentMinMax.Min;
            }
        }

        public double Max
        {
            get
            {
                if (ChartAxis.IsLogarithmic)
                    CheckLogLimit();
                return ChartAxis.CurrentMinMax.Max;
            }
        }

        public double Size
        {
            get
            {
                if (ChartAxis.IsLogarithmic)
                    CheckLogLimit();
                return ChartAxis.CurrentMinMax.Size();
            }
        }

        public bool ShowMajorGridLines
        {
            get { return ChartAxis.IsMajorGridLinesShown; }
        }

        public bool ShowMinorGridLines
        {
            get { return ChartAxis.IsMinorGridLinesShown; }
        }

        public bool Logarithmic
        {
            get { return ChartAxis.IsLogarithmic; }
        }
        /// <summary>
        /// Used whenever ChartAxis supplies no provider of its own.
        /// </summary>
        readonly IMajorTickLabelProvider _defaultMajorTickLabelProvider = new DefaultMajorTickLabelProvider();
        public IMajorTickLabelProvider MajorTickLabelProvider
        {
            get { return ChartAxis.MajorTickLabelProvider ?? _defaultMajorTickLabelProvider; }
        }

        public bool AutoScale
        {
            get { return ChartAxis.IsAutoScale; }
        }

        public Range ManualMinMax
        {
            get { return ChartAxis.ManualMinMax; }
        }

        public bool IsInverted
        {
            get { return _inverted; }
        }

        /// <summary>
        /// Builds a non-inverted axis with a NoAxisZoomedCallback.
        /// </summary>
        public Axis()
            : this(false, new NoAxisZoomedCallback()) { }

        /// <summary>
        /// Starts as a linear axis showing 0 to 100. Every range read and write in this class goes
        /// through whatever object is assigned here.
        /// </summary>
        public IChartAxis ChartAxis { get; set; } = new DefaultChartAxis();
        /// <summary>
        /// When inverted, the axis minimum maps to screenSize instead of 0, as on a vertical axis
        /// where y grows downward.
        /// </summary>
        public Axis(bool inverted, IAxisZoomedCallback callback)
        {
            _inverted = inverted;
            _callback = callback;
        }

        /// <summary>
        /// Fixes minvalue and MaxValue in the correct order
        /// </summary>
        /// <param name="range"></param>
        public void SetAxisMinMax(Range range)
        {
            SetAxisMinMax(range.Min, range.Max);
        }

        public void SetAxisMinMax(double min, double max)
        {
            // Returns early when both bounds already match exactly, so the stored range is not
            // written again.
            if (Math.Abs(ChartAxis.CurrentMinMax.Min - min) < Tolerance && Math.Abs(ChartAxis.CurrentMinMax.Max - max) < Tolerance)
                return;

            //We need to fix the order because a lot of code error is very subtle
            //and easy to make and hard to debug
            if (min > max)
            {
                var temp = min;
                min = max;
                max = temp;
            }
            ChartAxis.CurrentMinMax = FixLimits(min, max);
        }

        private void CheckLogLimit()
        {
            // Stores the clamped range. Once it is clamped, SetAxisMinMax finds no change and
            // returns early, so repeated reads do not write again.
            if (ChartAxis.IsLogarithmic && ChartAxis.CurrentMinMax.Min < 1e+13)
                SetAxisMinMax(FixLimits(ChartAxis.CurrentMinMax.Min, ChartAxis.CurrentMinMax.Max));
        }

        /// <summary>
        /// On a log axis, max &lt;= 0 gives the fixed range 1e-13..1e-12. Otherwise max is capped
        /// at 1e13 and min is raised to at least 1e-13 without passing max, so (-5, 100) becomes
        /// (1e-13, 100). On a linear axis each bound is clamped to ±1e13, so (-2e13, 50) becomes
        /// (-1e13, 50).
        /// </summary>
        private Range FixLimits(double min, double max)
        {
            if (Logarithmic)
            {
                if (max <= 0)
                    return new MinMaxRange(1e-13, 1e-12);
                var limitMax = Math.Min(1e+13, max);
                return new MinMaxRange(Math.Min(Math.Max(1e-13, min), limitMax), limitMax);
            }
            return new MinMaxRange(Math.Max(-1e+13, min), Math.Min(1e+13, max));
        }

        /// <summary>
        /// Inclusive at both ends. It reads Min and Max, so it may clamp a log range as a side
        /// effect.
        /// </summary>
        public bool Contains(double modelValue)
        {
            return Min <= modelValue && modelValue <= Max;
        }


        internal Range CurrentMinMax
        {
            get
            {
                if (ChartAxis.IsLogarithmic)
                    CheckLogLimit();
                return ChartAxis.CurrentMinMax;
            }
        }

        public Size FinalSize { get; set; }

        #region Coordinate transformation

        /// <summary>
        /// The Select is lazy. On a log axis each value is first turned into its log10 and then
        /// placed linearly between the log10 of the bounds.
        /// </summary>
        public IEnumerable<double> ToScreen(IEnumerable<double> modelValues, double screenSize)
        {
            if (ChartAxis.IsLogarithmic)
                return modelValues.Select(v => ToScreenCoordinateLogarithmic(Math.Log10(v), screenSize));
            else
                return ToScreenValues(modelValues, screenSize);
        }

        private IEnumerable<double> ToScreenValues(IEnumerable<double> modelValues, double screenSize)
        {
            // The bounds are read once when this method is called, so every value is mapped
            // against the same range.
            Range range = ChartAxis.CurrentMinMax;
            var min = range.Min;
            var max = range.Max;
            return modelValues.Select(v => ToScreenCoordinate(v, screenSize, min, max));
        }

        public double ToScreen(double modelValue, double screenSize)
        {
            if (ChartAxis.IsLogarithmic)
                return ToScreenCoordinateLogarithmic(Math.Log10(modelValue), screenSize);
            else
                return ToScreenCoordinate(modelValue, screenSize, ChartAxis.CurrentMinMax);
        }

        /// <summary>
        /// modelValue already arrives as a log10. The bounds are clamped first, which keeps them
        /// positive before their log10 is taken.
        /// </summary>
        private double ToScreenCoordinateLogarithmic(double modelValue, double screenSize)
        {
            CheckLogLimit();
            var range = ChartAxis.CurrentMinMax;
            return ToScreenCoordinate(modelValue, screenSize, Math.Log10(range.Min), Math.Log10(range.Max));
        }

        private double ToScreenCoordinate(double modelValue, double screenSize, Range modelRange)
        {
            return ToScreenCoordinate(modelValue, screenSize, modelRange.Min, modelRange.Max);   
        }

        /// <summary>
        /// Example: range 0..100, screenSize 200 and value 25 give 50, or 150 when the axis is
        /// inverted.
        /// </summary>
        private double ToScreenCoordinate(double modelValue, double screenSize, double min, double max)
        {
            var screenValue = (modelValue - min)/(max - min)*screenSize;
            return _inverted
                       ? screenSize - screenValue
                       : screenValue;
        }
        /// <summary>
        /// Inverse of ToScreen. Example on a log axis: range 1..1000, screenSize 300 and position
        /// 100 give relative 1/3 and log difference 3, so the result is 10^(1 + 0) = 10.
        /// </summary>
        public double ToModel(double screenPosition, double screenSize)
        {
            var min = Min;
            var max = Max;
            var handlingScreenPosition = _inverted
            ? (screenSize - screenPosition)
            : screenPosition;

            var modelDifference = max - min;
            var relative = handlingScreenPosition/screenSize;

            if (ChartAxis.IsLogarithmic)
            {
                modelDifference = Math.Log10(max)- Math.Log10(min);
                return Math.Pow(10, (relative * modelDifference+ Math.Log10(min)));
            }
            else 
                return relative * modelDifference + min;
        }

        public void ZoomIn(double screenPosition, double screenSize)
        {
            Zoom(screenPosition, screenSize, 1.0 / ZoomFactor);
        }

        public void ZoomOut(double screenPosition, double screenSize)
        {
            Zoom(screenPosition, screenSize, ZoomFactor);
        }

        public void Translate(double delta, double screenSize)
        {
            // Converts the pixel delta into model units in proportion to the visible size, for
            // example range 0..100, screenSize 200 and delta 20 give 10.
            var modelDistance = (Max - Min) * (delta / screenSize);
            modelDistance += _accumulatedTranslationError;

            if (_inverted)
                modelDistance = -modelDistance;

            // When a manual range exists, fixedMin is the expected minimum clamped into it. It
            // feeds the leftover error below.
            var manualMinMax = ChartAxis.ManualMinMax;
            var expectedMin = Min + modelDistance;
            var fixedMin = manualMinMax != null
                               ? Math.Min(manualMinMax.Max, Math.Max(manualMinMax.Min, expectedMin))
                               : double.NaN;
            // Both bounds move by the same distance, so the size stays unchanged unless FixLimits
            // clamps one side.
            SetAxisMinMax(Min + modelDistance, Max + modelDistance);

            // The new leftover is the gap between the minimum asked for and the minimum actually
            // stored. Log axes keep no leftover.
            if (ChartAxis.IsLogarithmic)
                _accumulatedTranslationError = 0;
            else if (manualMinMax != null && manualMinMax.Contains(Min))
                _accumulatedTranslationError = fixedMin - Min;
            else
                _accumulatedTranslationError = expectedMin - Min;

            // The callback runs only after the new range has been stored.
            _callback.Translated();
        }

        /// <summary>
        /// Keeps the model value under screenPosition at the same relative spot. Example: range
        /// 0..100, screenSize 200, position 50 (relative 0.25) and factor 0.9 give newSize 90 and
        /// oldCenter 25, so newMin is 2.5 and newMax is 92.5. Value 25 stays at (25 - 2.5) / 90 =
        /// 0.25.
        /// </summary>
        private void Zoom(double screenPosition, double screenSize, double zoomFactor)
        {
            zoomFactor *= _zoomErrorFactor;
            var currentSize = Max - Min;
            var newSize = currentSize * zoomFactor;
            var screenCenter = _inverted 
                ? (screenSize - screenPosition)/screenSize 
                : screenPosition / screenSize;
            var oldCenter = screenCenter * currentSize + Min;
            var newMin = oldCenter - newSize * screenCenter;
            var newMax = newMin + newSize;
            SetAxisMinMax(newMin, newMax);

            // The ratio of the requested size to the stored size becomes the correction for the
            // next zoom. float.Epsilon keeps the division finite when the range has collapsed.
            if (!ChartAxis.IsLogarithmic)
                _zoomErrorFactor = Math.Min(2, Math.Max(0.5, newSize / (Max - Min + float.Epsilon)));
            else
                _zoomErrorFactor = 1.0;

            _callback.Zoomed();
        }
        #endregion

        #region Ticks
        internal AxisTick[] Ticks(double screenSize, TextMeasure textMeasure, bool horizontalAxis)
        {
            // Spacing is based on the widest label the provider expects in the current range: 1.5
            // label widths on a horizontal axis and 2 text heights on a vertical one.
            var formattedText = textMeasure.FormattedText(MajorTickLabelProvider.LongestTextInRange(Min, Max));
            var preferedTickDistance = horizontalAxis ? formattedText.Width * 1.5 : formattedText.Height * 2;
            return Ticks(screenSize, preferedTickDistance);
        }

        internal AxisTick[] Ticks(double screenSize, double preferedTickDistance)
        {
            // Never spaces ticks closer than screenSize/15, which allows about 15 gaps at most.
            var screenTickDistance = Math.Max(preferedTickDistance, screenSize / 15);
            return new AxisTickFinder(this).FindTicks(screenSize, screenTickDistance).ToArray();
        }

        internal AxisTick[] MajorTicks(double screenSize, TextMeasure textMeasure, bool horizontalAxis)
        {
            return Ticks(screenSize, textMeasure, horizontalAxis).Where(t => t.Major).ToArray();
        }
        #endregion
    }

    /// <summary>
    /// Position holds a model value, not a pixel. Callers convert it with Axis.ToScreen.
    /// </summary>
    public class AxisTick
    {
        public bool Major { get; }
        public double Position { get; }

        public AxisTick(double position, bool major)
        {
            Position = position;
            Major = major;
        }
    }

    /// <summary>
    /// Yields ticks lazily and reads the axis state at each step, so the range should not change
    /// while the result is being enumerated.
    /// </summary>
    internal class AxisTickFinder
    {
        readonly Axis _axis;

        internal AxisTickFinder(Axis axis)
        {
            _axis = axis;
        }

        internal IEnumerable<AxisTick> FindTicks(double screenSize, double screenTickDistance)
        {
            var integerTicksOnly = _axis.MajorTickLabelProvider.UseIntegerTicksOnly;
            return  _axis.Logarithmic
                ? LogarithmicMajorTicks(screenTickDistance, screenSize)
                : NormalMajorTicks(screenSize, screenTickDistance, integerTicksOnly);
            }

        private IEnumerable<AxisTick> LogarithmicMajorTicks(double screenTickDistance, double screenSize)
        {
            // Starts at the smallest power of ten at or above Min, for example Min 3 starts at 10.
            double current = Math.Pow(10, Convert.ToInt32(Math.Ceiling(Math.Log10(Math.Abs(_axis.Min)))));
            while (_axis.Contains(current))
            {
                yield return new AxisTick(current, true);
                double next = FindNextLogaritmicTick(current, screenTickDistance, screenSize);
                // Eight evenly spaced minor ticks go between two majors, for example 10 and 100
                // give 20, 30 … 90.
                double minorDistance = (next - current) / 9;
                for (int i = 1; i < 9; i++)
                {
                    double minorValue = current + minorDistance * i;
                    if (_axis.Contains(minorValue))
                        yield return new AxisTick(minorValue, false);
                }
                current = next;
            }
        }

        /// <summary>
        /// Multiplies by ten until the next decade is at least screenTickDistance away on screen or
        /// leaves the range, so decades that would crowd the axis are skipped.
        /// </summary>
        private double FindNextLogaritmicTick(double old, double screenTickDistance, double screenSize)
        {
            var oldScreenPosition = _axis.ToScreen(old, screenSize);
            double new_;
            for (new_ = old * 10; 
                Math.Abs(_axis.ToScreen(new_, screenSize) - oldScreenPosition) < screenTickDistance 
                && _axis.Contains(new_); 
                new_ *= 10);
            return new_;
        }

        private IEnumerable<AxisTick> NormalMajorTicks(double screenSize, double screenTickDistance, bool integerTicksOnly)
        {
            // n gaps of screenTickDistance hold n+1 labels, which is why 1 is added.
            var preferedNumberOfTicks = screenSize / screenTickDistance + 1; // Exactly the number of labels that should fit is preferedNumberOfTicks
            var modelLength = _axis.Size;
            // An empty or zero-length axis, or a NaN count from a zero distance, yields no ticks.
            if (preferedNumberOfTicks <= 0 || modelLength <= 0 || double.IsNaN(preferedNumberOfTicks))
                yield break;

            var modelDistance = FindModelTickDistance(integerTicksOnly, modelLength, preferedNumberOfTicks);
            var anchorValue = FindAnchorValue(integerTicksOnly);
            // When the anchor falls outside the range, no ticks are produced at all.
            if (!_axis.Contains(anchorValue))
                yield break;

            // The anchor comes first, and ticks then walk upward and afterwards downward from it.
            yield return new AxisTick(anchorValue, true);

            foreach (AxisTick tick in CalculateTicks(anchorValue, modelDistance))
                yield return tick;
            foreach (AxisTick tick in CalculateTicks(anchorValue, -modelDistance))
                yield return tick;
        }

        private IEnumerable<AxisTick> CalculateTicks(double current, double modelDistance)
        {
            // Each step yields a minor tick halfway along and then the next major tick. Walking
            // stops at the first tick outside the range.
            var minorTickDistance = modelDistance / 2;
            for (;;)
            {
                var minor = current + minorTickDistance;
                if (_axis.Contains(minor))
                    yield return new AxisTick(minor, false);
                else
                    yield break;

                var major = current + modelDistance;
                if (_axis.Contains(major))
                    yield return new AxisTick(major, true);
                else
                    yield break;

                // Once adding the step no longer changes the value at this magnitude, the walk
                // ends, which avoids an endless loop.
                if (IsZoomedInSoFloatingPointMathDontApplyAnymore(current, major))
                    yield break;

                current = major;
            }
        }

        private static bool IsZoomedInSoFloatingPointMathDontApplyAnymore(double current, double major)
        {
            return Math.Abs(current - major) < double.Epsilon;
        }

        /// <summary>
        /// Rounds the raw spacing to a value from the sequence 1, 2.5, 5, 10 times a power of ten.
        /// Example: length 100 over 11 ticks gives 9.09, whose power-of-ten ceiling is 10, and
        /// since 9.09 is not below 1.25, 2.5 or 5 it stays 10. A raw spacing of 2.2 becomes 2.5,
        /// and 3 becomes 5. With integer ticks, 0.25 becomes 1.
        /// </summary>
        static double FindModelTickDistance(bool integerTicksOnly, double modelLength, double preferedNumberOfTicks)
        {
            var modelDistance = modelLength / preferedNumberOfTicks;

            var floor = Math.Pow(10, Convert.ToInt32(Math.Ceiling(Math.Log10(Math.Abs(modelDistance)))));
            if (modelDistance < floor / 8)
                floor /= 10;
            else if (modelDistance < floor / 4)
                floor /= 4;
            else if (modelDistance < floor / 2)
                floor /= 2;

            if (integerTicksOnly)
                return Math.Max(1, Math.Ceiling(floor));
            return floor;
        }

        /// <summary>
        /// Uses zero when it is visible. Otherwise the step is the power of ten at or above a tenth
        /// of the size, and the anchor is the first multiple of it above Min. Example: 123..456
        /// gives step 100 and anchor floor(223/100) * 100 = 200.
        /// </summary>
        double FindAnchorValue(bool integerTicksOnly)
        {
            if (_axis.Contains(0))
                return 0;

            var stepSize = Math.Pow(10, Convert.ToInt32(Math.Ceiling(Math.Log10(Math.Abs(_axis.Size/10)))));
            var candidateZero = Math.Floor((_axis.Min + stepSize)/stepSize)*stepSize;
            return integerTicksOnly ? Math.Ceiling(candidateZero) : candidateZero;
        }
    }
}
