using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.Control.ApplicationManagement.ControlChart
{
    /// <summary>
    /// Represents an axis with additional information used to render the axis in a JalviRo control.
    /// In this control a ChartAxisViewModel DataContext for the KnghtChartControl.
    /// The information is a bit of a mix since some part are set from com.solrato.analysis.control.sensor.progress.ChartAxis and some
    /// part are set in ControlChart.cs.
    /// </summary>
    public class ChartAxisViewModel : PropertyChangedNotifier, IChartAxis
    {
        /// <summary>
        /// Each property below raises a change notification through SetAndRaise so the bound chart
        /// redraws.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set { SetAndRaise(value, () => Visible, ref _visible); }
        }
        private bool _visible;

        public string Text
        {
            get { return _text; }
            set { SetAndRaise(value, () => Text, ref _text); }
        }
        private string _text;

        public string Unit
        {
            get { return _unit; }
            set { SetAndRaise(value, () => Unit, ref _unit); }
        }
        private string _unit;

        /// <inheritdoc />
        public IMajorTickLabelProvider MajorTickLabelProvider { get; set; }
         
        public bool IsMajorGridLinesShown
        {
            get { return _isMajorGridLinesShown; }
            set { SetAndRaise(value, () => IsMajorGridLinesShown, ref _isMajorGridLinesShown); }
        }
        private bool _isMajorGridLinesShown;

        public bool IsMinorGridLinesShown
        {
            get { return _isMinorGridLinesShown; }
            set { SetAndRaise(value, () => IsMinorGridLinesShown, ref _isMinorGridLinesShown); }
        }
        private bool _isMinorGridLinesShown;

        public bool IsLogarithmic
        {
            get { return _isLogarithmic; }
            set {SetAndRaise(value, () => IsLogarithmic, ref _isLogarithmic);}
        }
        private bool _isLogarithmic;

        public bool IsAutoScale
        {
            get { return _isAutoScale; }
            set { SetAndRaise(value, () => IsAutoScale, ref _isAutoScale); }
        }
        /// <summary>
        /// Autoscale is on by default, and any manual zoom or lock turns it off.
        /// </summary>
        private bool _isAutoScale = true;

        public Range CurrentMinMax
        {
            get
            {
                return _currentMinMax;
            }

            set
            {
                SetAndRaise(value, () => CurrentMinMax, ref _currentMinMax);
            }
        }
        /// <summary>
        /// Both ranges start at 0 to 100 until a scale update arrives.
        /// </summary>
        private Range _currentMinMax = new MinMaxRange(0,100);

        public Range ManualMinMax
        {
            get { return _manualMinMax; }
            set { SetAndRaise(value, () => ManualMinMax, ref _manualMinMax); }
        }
        private Range _manualMinMax = new MinMaxRange(0,100);

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartAxisViewModel"/> class.
        /// </summary>
        /// <param name="integersOnly">If set the major ticklabel provider will only use ticks on intervals of 1.</param>
        public ChartAxisViewModel(bool integersOnly)
        {
            MajorTickLabelProvider = new ControlChartLabelProvider(integersOnly, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Updates axis with config information from the model
        /// </summary>
        /// <param name="model"></param>
        public void UpdateFromModel(AxisModel model)
        {
            Text = model.Text;
            Unit = model.Unit;
            Visible = model.Visible;
        }

        /// <summary>
        /// Update the axis according to UI event wih given current scale. Also updates the manual scale
        /// </summary>
        /// <param name="currentScale"> new range to display</param>
        /// <param name="zoomedOutScale"> new range for zooming out</param>
        /// <param name="zoomLock">when true the axis should just be updated, not scaled</param>
        public void OnlineScaleUpdate(Range currentScale, Range zoomedOutScale, bool zoomLock)
        {
            // A UI zoom always ends autoscaling, even when zoomLock keeps the current range
            // unchanged.
            IsAutoScale = false;
            if (!zoomLock)
            {
                CurrentMinMax = currentScale;
            }

            // The zoom-out range is updated even under zoomLock.
            ManualMinMax = zoomedOutScale;
        }

        /// <summary>
        /// Update with same values for minMax and ManualMinMax
        /// </summary>
        /// <param name="min">minimum yaxis scale</param>
        /// <param name="max">maxium yaxis scale</param>
        /// <param name="setAutoScaleMode">True to enable Autoscale</param>
        public void AutoScaleTo(double min, double max, bool setAutoScaleMode = true)
        {
            CurrentMinMax = new MinMaxRange(min, max);
            ManualMinMax = new MinMaxRange(min, max);
            IsAutoScale = setAutoScaleMode;
        }

        /// <summary>
        /// Locks the current scale.
        /// </summary>
        public void LockCurrentScale()
        {
            IsAutoScale = false;
            // Stores the same Range instance, so the manual range follows the current range
            // exactly.
            ManualMinMax = CurrentMinMax;
        }

        /// <summary>
        /// Resets zoom out to the given value
        /// </summary>
        /// <param name="min">minimum yaxis scale</param>
        /// <param name="max">maxium yaxis scale</param>
        public void ResetZoomOutSettings(double min, double max)
        {
            ManualMinMax = new MinMaxRange(min, max);
        }
    }

    /// <summary>
    /// A major ticklabel provider to be used in the control chart.
    /// </summary>
    public class ControlChartLabelProvider : IMajorTickLabelProvider
    {
        /// <summary>
        /// Values whose magnitude is at or below this are shown as 0 on linear axes, which hides
        /// floating-point residue around zero.
        /// </summary>
        private const double FormatLimit = 1e-13;
        private readonly CultureInfo _culture;

        public bool UseIntegerTicksOnly { get; }

        public bool ShowMinorTicks => !UseIntegerTicksOnly;

        public ControlChartLabelProvider(bool integersOnly, CultureInfo culture)
        {
            _culture = culture;
            UseIntegerTicksOnly = integersOnly;
        }

        /// <inheritdoc />
        public string Format(double value, bool logarithmicAxis)
        {
            if (!ShouldBeScientific(value, logarithmicAxis))
            {
                return FormatNormal(value, logarithmicAxis);
            }
            return FormatScientific(value, logarithmicAxis);
        }

        private string FormatNormal(double value, bool logarithmicAxis)
        {
            if (IsConsideredZero(value, logarithmicAxis))
            {
                return 0.ToString(_culture);
            }
            return value.ToString("0.#######", _culture);
        }

        private string FormatScientific(double value, bool logarithmicAxis)
        {
            if (IsConsideredZero(value, logarithmicAxis))
            {
                return 0.ToString(_culture);
            }
            return Solrato.Platform20.Common.Formatting.Formatter.AsScientific(value, 3);
        }

        /// <inheritdoc />
        public List<string> Format(List<double> values, bool logarithmicAxis)
        {
            // If any value needs scientific form, the whole list uses it, so the tick labels stay
            // consistent.
            if (values.Any(v => ShouldBeScientific(v, logarithmicAxis)))
            {
                return values.Select(v => FormatScientific(v, logarithmicAxis)).ToList();
            }
            return values.Select(v => FormatNormal(v, logarithmicAxis)).ToList();
        }

        private static bool ShouldBeScientific(double value, bool logarithmicAxis)
        {
            if (IsConsideredZero(value, logarithmicAxis)) { return false; }

            var magnitude = Math.Abs(value);
            // Scientific form is used for magnitudes of at most 1e-6 or at least 1e6; the negated
            // less-than also sends NaN to scientific form.
            return magnitude <= 1e-6 || !(magnitude < 1e6);
        }

        /// <inheritdoc />
        public string LongestTextInRange(double min, double max)
        {
            // Integer axes measure the floored minimum and the ceiled maximum, since those are the
            // outermost ticks. Example: min 2.7 becomes 2.
            var left = Format(UseIntegerTicksOnly ? (int)Math.Floor(min) : min, false);
            var right = Format(UseIntegerTicksOnly ? (int)Math.Ceiling(max) : max, false);

            // Picks whichever string is longer; on a tie, the right label wins.
            return left.Length <= right.Length ? right : left;
        }

        internal static bool IsConsideredZero(double value, bool logarithmicAxis)
        {
            // Logarithmic axes never treat a value as zero, because tiny values are real ticks
            // there.
            if (logarithmicAxis)
            {
                return false;
            }
            return Math.Abs(value) <= FormatLimit;
        }
    }
}
