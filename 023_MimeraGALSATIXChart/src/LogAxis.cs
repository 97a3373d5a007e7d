/*
 * Maps data values onto a logarithmic chart axis. ConvertTo turns a value into its logarithm in
 * LogBase, and pixel conversion and range arithmetic then work on that exponent.
 * UpdateAxisMinMaxValues snaps the chosen source range outward to whole powers of the base, counts
 * the decades as labels, measures the widest label to decide how many fit on the canvas, derives
 * StepSize and stores the pixels-per-decade factor. The ConvertToDpiValue and
 * ConvertDPItoRealValue pairs and the tick builders rely on that factor, so the update has to run
 * before them. Only positive finite values can be shown: incoming ranges are validated, the first
 * failure is shown once as a message box on the UI dispatcher, and later failures are not reported
 * again. Line data is split into separate runs wherever a point cannot be placed on the axis.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using Mimera.GALSATIX.Chart.Data;
using Mimera.GALSATIX.Chart.ExceptionAndResources;
using Mimera.GALSATIX.Chart.PointLabels;
using Mimera.GALSATIX.Chart.Properties;
using Mimera.GALSATIX.Chart.TickControl;
#endregion

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Axis whose positions are proportional to the logarithm of the value; it keeps the last
    /// snapped range in calculatedMinMax so a recalculation can report whether the range actually
    /// changed.
    /// </summary>
    public sealed class LogAxis : AxisInformation
    {
        #region Private Members

        /// <summary>
        /// Last range produced by the UpdateAxisMinMax methods, with bounds on whole powers of
        /// LogBase. It starts as the (double.MaxValue, double.MinValue) sentinel so the first
        /// computed range never compares equal, and it is the range GetMajorTicks and GetMinorTick
        /// pass to the tick calculation.
        /// </summary>
        private PointMinMax calculatedMinMax;
        /// <summary>
        /// Set once a validation failure has been shown, or once IsUpdateRequired sees a minimum of
        /// zero or below. After that no further validation or message box happens, and with
        /// incremental scaling a later drop of the minimum no longer triggers an update.
        /// </summary>
        private bool isMinimumNegativeValueReported;
        /// <summary>
        /// Length of the longest formatted decade label, recomputed on each range update and used
        /// to size a sample string for measuring label width.
        /// </summary>
        private int maxLabelCharacterCount;

        #endregion

        #region Constructors
        /// <summary>
        /// Creates the axis with a base-10 scale and the defaults from
        /// CommonConstructorIntialization.
        /// </summary>
        public LogAxis(string unitName, AxisType axis)
            : base(unitName, axis)
        {
            CommonConstructorIntialization();
        }

        /// <summary>
        /// Builds a log axis from a linear one, carrying over unit name, axis type, new styles
        /// built from its four label and tick styles, and the auto-scale, incremental-scale and
        /// zoom flags. Range and step data are not carried over and are recalculated on the next
        /// update.
        /// </summary>
        public LogAxis(LinearAxis linearAxis)
            : base(linearAxis.UnitName, linearAxis.SelectedAxisType)
        {
            if (linearAxis == null)
                throw new ArgumentNullException("linearAxis");

            CommonConstructorIntialization();
            MajorTickLabelStyle = new LabelStyle(linearAxis.MajorTickLabelStyle);
            MinorTickLabelStyle = new LabelStyle(linearAxis.MinorTickLabelStyle);
            MajorTickStyle = new TickStyle(linearAxis.MajorTickStyle);
            MinorTickStyle = new TickStyle(linearAxis.MinorTickStyle);
            AxisAutoScale = linearAxis.AutoScale;
            AxisIncrementalScale = linearAxis.IncrementalScale;
            CanZoom = linearAxis.CanZoom;
        } 
        #endregion

        #region Internal Enums & Delegates

        /// <summary>
        /// Signature of the error callback posted through the dispatcher; the showError field holds
        /// an instance bound to ShowErrorMessage.
        /// </summary>
        private delegate void ShowError(string message); 

        #endregion

        #region Private Methods

        /// <summary>
        /// Shared defaults: at most 20 labels, labels may extend past the axis ends, base 10, no
        /// error reported yet, and the sentinel range in calculatedMinMax. Every constructor calls
        /// it because showError is assigned nowhere else and would otherwise be null when a
        /// validation failure is dispatched.
        /// </summary>
        private void CommonConstructorIntialization()
        {
            MaxNumberOfLabels = 20;
            CanLabelCanGoOutsideBoundary = true;
            LogBase = 10d;
            isMinimumNegativeValueReported = false;
            showError = new ShowError(ShowErrorMessage);
            calculatedMinMax = new PointMinMax(double.MaxValue, double.MinValue);
        }

        /// <summary>
        /// Throws when the range is reversed or when either bound is zero, negative, NaN or
        /// infinite, logging before each throw. An equal minimum and maximum passes, unlike
        /// ValidateAxisMinMax. It is called only inside try blocks that turn the exception into a
        /// one-time message.
        /// </summary>
        private void ValidateGlobalMinMax(PointMinMax  minMax)
        {
            if (minMax.MinimumValue > minMax.MaximumValue)
            {
                LoggerProvider.Logger.Error("InvalidMinMaxValueException in ValidateAxisMinMax");
                throw new InvalidMinMaxValueException(minMax);
            }

            if (!IsValid(minMax.MinimumValue))
            {
                LoggerProvider.Logger.Error("InvalidMinMaxValueException in ValidateAxisMinMax");
                throw new InvalidScaleValueException(typeof(LogAxis), minMax.MinimumValue, ChartMessageStrings.INVALID_LOG_VALUE);
            }

            if (!IsValid(minMax.MaximumValue))
            {
                LoggerProvider.Logger.Error("InvalidMinMaxValueException in ValidateAxisMinMax");
                throw new InvalidScaleValueException(typeof(LogAxis), minMax.MaximumValue, ChartMessageStrings.INVALID_LOG_VALUE);
            }
        }

        /// <summary>
        /// Turns any range into one that can be drawn on a log scale, with both bounds on whole
        /// powers of LogBase. A reversed range, or an equal pair that is not positive and finite,
        /// becomes (1, 10). Example with base 10: (3, 450) snaps to (1, 1000).
        /// </summary>
        private PointMinMax GetNearestMinMaxValues(PointMinMax minMax)
        {
            if (minMax.MinimumValue > minMax.MaximumValue)
                return new PointMinMax(1d, 10d);

            if (minMax.MinimumValue == minMax.MaximumValue)
            {
                if (IsValid(minMax.MinimumValue))
                {
                    // A single positive value gets a lower bound. At or below 1 it is divided by
                    // twice the base, so (0.5, 0.5) gets min 0.025 and snaps to (0.01, 1). Above 1
                    // the minimum becomes 1, so (50, 50) ends as (1, 100).
                    if (minMax.MaximumValue <= 1d)
                        minMax.MinimumValue = minMax.MaximumValue / (LogBase * 2);
                    else
                        minMax.MinimumValue = 1d;
                }
                else
                {
                    return new PointMinMax(1d, 10d);
                }
            }

            // A reversed range was already returned above, so a non-positive maximum means both
            // bounds are non-positive; the two branches below cover every remaining case.
            if (minMax.MinimumValue <= 0d || minMax.MaximumValue <= 0d)
            {
                // Only the minimum is unusable, so it is replaced the same way as for a single
                // value: (-5, 0.3) gets min 0.015 and snaps to (0.01, 1).
                if (minMax.MinimumValue <= 0d && minMax.MaximumValue > 0d)
                {
                    if (minMax.MaximumValue < 1d)
                        minMax.MinimumValue = minMax.MaximumValue / (LogBase * 2);
                    else
                        minMax.MinimumValue = 1d;
                }
                else if (minMax.MinimumValue <= 0d && minMax.MaximumValue <= 0d)
                {
                    // Nothing positive at all, so fall back to one decade, 1 to LogBase.
                    minMax.MinimumValue = 1d;
                    minMax.MaximumValue = LogBase;
                }
            }

            // Snap outward, the minimum down and the maximum up to the nearest power of the base,
            // so the axis starts and ends on a decade.
            minMax.MinimumValue = GetNearestMinimumValue(minMax.MinimumValue);
            minMax.MaximumValue = GetNearestMaximumValue(minMax.MaximumValue);

            return minMax;
        }

        /// <summary>
        /// Largest power of LogBase not above the value: 450 gives 100 in base 10. By this point
        /// GetNearestMinMaxValues has replaced non-positive bounds.
        /// </summary>
        private double GetNearestMinimumValue(double source)
        {
            return Math.Pow(LogBase, Math.Floor(ConvertTo(source)));
        }

        /// <summary>
        /// Smallest power of LogBase not below the value: 450 gives 1000, and an exact 100 stays
        /// 100.
        /// </summary>
        private double GetNearestMaximumValue(double source)
        {
            return Math.Pow(LogBase, Math.Ceiling(ConvertTo(source)));
        }

        /// <summary>
        /// Recomputes the Y-axis range, label count, label width and StepSize, then the pixel
        /// factor. Returns true only when the snapped range differs from the stored
        /// calculatedMinMax, which tells the caller whether the axis changed.
        /// </summary>
        private bool UpdateAxisMinMaxForYAxis()
        {
            // Reset first so an early return below leaves no stale label count or step from the
            // previous range.
            MaxNumberOfLabels = 0;
            StepSize = 0;
            maxLabelCharacterCount = 0;
            MaxAxisLabelWidth = 0;

            PointMinMax calculatedMinMax;
            // The local shadows the field of the same name; the field is only compared and updated
            // at the end. With auto scale the range comes from all data seen (AxisGlobalValues),
            // in zoom mode from the current AxisMinMax, and otherwise from the user-set
            // AxisMinMax.
            LabelStyle style = new LabelStyle(MajorTickLabelStyle);

            // If AutoScale is true, min and max points will be considered for Axis Scale.
            if (AxisAutoScale || AxisZoomMode)
                calculatedMinMax = GetNearestMinMaxValues(AxisZoomMode ? AxisMinMax : AxisGlobalValues);
            else
                calculatedMinMax = GetNearestMinMaxValues(AxisMinMax);

            // A zero-width range cannot be scaled and would divide by zero in
            // UpdateMultiplyFactor. A source range of (0, 1) reaches this point, because its
            // minimum becomes 1. AxisMinMax is left untouched.
            if (calculatedMinMax.MinimumValue == calculatedMinMax.MaximumValue)
            {
                return false;
            }

            // One label per power of the base: a range of (1, 1000) spans log10(1000) = 3 decades
            // and gets 4 labels. Rounding absorbs floating error such as 2.9999999.
            MaxNumberOfLabels = (int)Math.Round(Math.Log(calculatedMinMax.MaximumValue / calculatedMinMax.MinimumValue, LogBase)) + 1;

            // Format each decade value exactly as it will be labelled and keep the longest text
            // length.
            for (int i = 0; i < MaxNumberOfLabels; i++)
            {
                double Tickvaluetocalculate = calculatedMinMax.MinimumValue * Math.Pow(LogBase, i);
                maxLabelCharacterCount = Math.Max(maxLabelCharacterCount, Tickvaluetocalculate.ToString(GetLabelFormatforLogScale(Tickvaluetocalculate), CultureInfo.CurrentCulture).Length);
            }

            // The measured width of that many M characters in the major label style becomes
            // MaxAxisLabelWidth. For a count of zero, PadRight leaves the single M.
            string labelString = "M".PadRight(maxLabelCharacterCount, 'M');
            style.Text = labelString;

            FormattedText fText = LabelGeometry.GetFormattedText(style);
            MaxAxisLabelWidth = fText.Width;

            // The 100 here for the spaceBetweenMajorTick calculation is same as what is used for finding number of ticks in the function UpdateAxisMinMaxForXAxis().
            int numberOfTicks = Math.Max((int)Math.Round((1) * Math.Round(Math.Floor(DrawingHandler.FrontCanvasReferenceHeight / (fText.Height + Math.Round(fText.Height * LabelMargin / 100))))), 1);
            
            // numberOfTicks above is how many label heights, each padded by LabelMargin percent,
            // fit in the canvas height, never below 1. Height 400, text height 16 and margin 25
            // give 400 / (16 + 4) = 20. The count is capped at the label count so the quotient
            // below is at least 1.
            if (numberOfTicks >= MaxNumberOfLabels)
            {
                numberOfTicks = MaxNumberOfLabels;
            }

            // The quotient is rounded up, so all labels fit in the ticks. With 7 labels and 3 ticks
            // it is 3, and the step is 10^3 = 1000, three decades per major label.
            StepSize = Math.Pow(LogBase, Math.Ceiling((double)MaxNumberOfLabels / numberOfTicks));

            // Same snapped range as last time. The axis range is reassigned and the pixel factor
            // refreshed from the current canvas size, but false tells the caller nothing changed.
            if (calculatedMinMax == this.calculatedMinMax)
            {
                AxisMinMax = calculatedMinMax;
                UpdateMultiplyFactor();
                return false;
            }

            // New range: store it in both AxisMinMax and the field, so the next call can compare
            // against it and the ticks use it.
            AxisMinMax = calculatedMinMax;
            this.calculatedMinMax = calculatedMinMax;
            UpdateMultiplyFactor();
            return true;
        }

        /// <summary>
        /// Same steps as UpdateAxisMinMaxForYAxis, except that the number of labels that fit is
        /// measured along the canvas width from the widest label rather than along the height from
        /// the label height.
        /// </summary>
        private bool UpdateAxisMinMaxForXAxis()
        {
            MaxNumberOfLabels = 0;
            StepSize = 0;
            maxLabelCharacterCount = 0;
            MaxAxisLabelWidth = 0;

            PointMinMax calculatedMinMax;
            LabelStyle style = new LabelStyle(MajorTickLabelStyle);

            // If AutoScale is true, min and max points will be considered for Axis Scale.
            if (AxisAutoScale || AxisZoomMode)
                calculatedMinMax = GetNearestMinMaxValues(AxisZoomMode ? AxisMinMax : AxisGlobalValues);
            else
                calculatedMinMax = GetNearestMinMaxValues(AxisMinMax);

            if (calculatedMinMax.MinimumValue == calculatedMinMax.MaximumValue)
            {
                return false;
            }

            MaxNumberOfLabels = (int)Math.Round(Math.Log(calculatedMinMax.MaximumValue / calculatedMinMax.MinimumValue, LogBase)) + 1;

            for (int i = 0; i < MaxNumberOfLabels; i++)
            {
                double Tickvaluetocalculate = calculatedMinMax.MinimumValue * Math.Pow(LogBase, i);
                maxLabelCharacterCount = Math.Max(maxLabelCharacterCount, Tickvaluetocalculate.ToString(GetLabelFormatforLogScale(Tickvaluetocalculate), CultureInfo.CurrentCulture).Length);
            }

            string labelString = "M".PadRight(maxLabelCharacterCount, 'M');
            style.Text = labelString;

            FormattedText fText = LabelGeometry.GetFormattedText(style);
            MaxAxisLabelWidth = fText.Width;

            // Label width padded by LabelMargin percent and truncated to whole pixels: width 30
            // with margin 20 gives 36.
            double axisLabelWidth = (int)(MaxAxisLabelWidth + Math.Round(MaxAxisLabelWidth * LabelMargin / 100));
            // Labels that fit across the width, at least 1: a 540-pixel canvas holds floor(540 /
            // 36) = 15.
            int numberOfTicks = Math.Max((int)Math.Round((1) * Math.Round(Math.Floor(DrawingHandler.FrontCanvasReferenceWidth / axisLabelWidth))), 1);

            //If you do not verify whether number of axis label
            //is less than maximum number of labels, the chart will not display any gird lines
            if (numberOfTicks >= MaxNumberOfLabels)
            {
                numberOfTicks = MaxNumberOfLabels;
            }

            // Round up so every decade gets a slot: 4 labels over 3 ticks gives ceil(1.33) = 2 and
            // a step of 100 in base 10.
            StepSize = Math.Pow(LogBase, Math.Ceiling((double)MaxNumberOfLabels / numberOfTicks));

            if (calculatedMinMax == this.calculatedMinMax)
            {
                AxisMinMax = calculatedMinMax;
                UpdateMultiplyFactor();
                return false;
            }

            AxisMinMax = calculatedMinMax;
            this.calculatedMinMax = calculatedMinMax;
            UpdateMultiplyFactor();
            return true;
        }

        /// <summary>
        /// Builds a .NET custom numeric format string for one label value. The pattern depends on
        /// the value's magnitude and on how many digits follow the '.' in its default
        /// current-culture text, capped at 3. Values below 1 get a fixed pattern, or a scientific
        /// one at 0.001 and below. Values from 1 up to 1,000,000 get an integer pattern with
        /// optional decimals, and larger values a scientific pattern.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMemberAsStatic")]
        private string GetLabelFormatforLogScale(double source)
        {
            string labelformat = "";
            string frontformat;
            int decimalPlaces = 0;
            double valuetoCalculate = Math.Abs(source);
            // The sign is dropped, so a negative value gets the same pattern as its magnitude.
            string valueTosplit = valuetoCalculate.ToString(CultureInfo.CurrentCulture);

            // Only a '.' in the default text counts as a decimal point; text without one, such as
            // 100, leaves zero decimal places.
            if (valueTosplit.Contains("."))
            {
                valueTosplit = valueTosplit.Split('.')[1];
                decimalPlaces = valueTosplit.Length;
                if(valueTosplit.Length>3)
                {
                    decimalPlaces = 3;
                }
            }

            // Below 1 the pattern is returned on its own. Zero gets #0, and values above 0.001 get
            // one optional digit per decimal place, so 0.01 gives 0.##.
            if (valuetoCalculate < 1)
            {
                if (valuetoCalculate == 0)
                {
                    frontformat = "#0";
                }
                else if (valuetoCalculate > 0.001)
                {
                    // Display only the Samllest digit
                    frontformat = "0" + ".".PadRight(decimalPlaces + 1, '#');
                }
                else
                {
                    // Scientific pattern for 0.001 and below: 0.0001 has four decimals, capped to
                    // 3, giving 0.###E-0.
                    frontformat = "0" + ".".PadRight(decimalPlaces + 1, '#') + "E-0";
                }
                return frontformat;
            }
            else
            {
                // The integer part grows with magnitude: 450 gets ##0 and 5000 gets ###0. Values
                // of 1,000,000 and above match none of these.
                if (valuetoCalculate < 1000)
                    labelformat = "##0";
                else if (valuetoCalculate < 10000)
                    labelformat = "###0";
                else if (valuetoCalculate < 100000)
                    labelformat = "####0";
                else if (valuetoCalculate < 1000000)
                    labelformat = "#####0";

                // Below 1,000,000 the decimals follow as optional digits, so 2.5 gives ##0.# and
                // 100 gives ##0. with no digits after the point.
                if (valuetoCalculate < 1000000)
                    frontformat = "." .PadRight(decimalPlaces+1, '#');
                else
                {
                    // From 1,000,000 up the integer pattern is dropped and a scientific pattern is
                    // used. 1000000 has no '.', giving 0#.##E+0; values with decimals get one
                    // optional digit per decimal place before E+0.
                    labelformat = "";
                    if(decimalPlaces<1)
                    {
                        frontformat = "0#.##E+0";
                    }
                    else
                    {
                        frontformat = "0#" + ".".PadRight(decimalPlaces + 1, '#') + "E+0";
                    }
                }                

                return labelformat + frontformat;
            }
        }

        /// <summary>
        /// Shows a modal error box with the resource caption. It is reached through the showError
        /// delegate posted to the dispatcher, so it runs on the UI thread.
        /// </summary>
        private void ShowErrorMessage(string message)
        {
            System.Windows.MessageBox.Show(message, Properties.Resources.ErrorText, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        }

		#endregion

		#region Internal & Protected Methods

        /// <summary>
        /// Splits points into runs that can each be drawn as one line. A point whose X or Y is NaN,
        /// or whose coordinate on this axis (X for an X axis, Y otherwise) is zero or negative,
        /// ends the current run and is dropped. Empty runs are never added, since a run is stored
        /// only after it has received a point. Example on a Y axis with Y values 2, 5, -1, NaN, 3:
        /// two runs, the first two points and the last one.
        /// </summary>
        internal override IList<IList<Point>> GetLineSegments(IList<Point> points)
        {
            IList<IList<Point>> lineSegments = new List<IList<Point>>();
            Point? previousPoint = null;
            IList<Point> lineSegment = new List<Point>();

            // The count is taken once, and only that many points are scanned.
            int count = points.Count;
            // Locking the list object keeps out other code that locks the same object while the
            // points are read.
            lock (points)
            {
                for (int i = 0; i < count; i++)
                {
                    Point point = points[i];

                    if (SelectedAxisType == AxisType.X)
                    {
                        // Double.Equals treats NaN as equal to NaN, unlike ==, so these checks do
                        // catch NaN coordinates.
                        if (point.X.Equals(double.NaN) || point.Y.Equals(double.NaN) || point.X <= 0)
                        {
                            if (previousPoint.HasValue)
                            {
                                // A gap closes the run in progress; further gaps with no point in
                                // between add nothing.
                                lineSegments.Add(lineSegment);
                                previousPoint = null;
                                lineSegment = new List<Point>();
                            }
                        }
                        else
                        {
                            lineSegment.Add(point);
                            previousPoint = point;
                        }
                    }
                    else
                    {
                        if (point.X.Equals(double.NaN) || point.Y.Equals(double.NaN) || point.Y <= 0)
                        {
                            if (previousPoint.HasValue)
                            {
                                lineSegments.Add(lineSegment);
                                previousPoint = null;
                                lineSegment = new List<Point>();
                            }
                        }
                        else
                        {
                            lineSegment.Add(point);
                            previousPoint = point;
                        }
                    }
                }
            }
            // The last run has no gap after it, so it is added here.
            if (previousPoint.HasValue)
            {
                lineSegments.Add(lineSegment);
            }

            return lineSegments;
        }

        /// <summary>
        /// Same splitting as the IList overload, for the thread-safe collection type; the lock is
        /// taken on the collection object itself.
        /// </summary>
        internal override IList<IList<Point>> GetLineSegments(ThreadSafeListCollection<Point> points)
        {
            IList<IList<Point>> lineSegments = new List<IList<Point>>();
            Point? previousPoint = null;
            IList<Point> lineSegment = new List<Point>();

            int count = points.Count;
            lock (points)
            {
                for (int i = 0; i < count; i++)
                {
                    Point point = points[i];

                    if (SelectedAxisType == AxisType.X)
                    {
                        if (point.X.Equals(double.NaN) || point.Y.Equals(double.NaN) || point.X <= 0)
                        {
                            if (previousPoint.HasValue)
                            {
                                lineSegments.Add(lineSegment);
                                previousPoint = null;
                                lineSegment = new List<Point>();
                            }
                        }
                        else
                        {
                            lineSegment.Add(point);
                            previousPoint = point;
                        }
                    }
                    else
                    {
                        if (point.X.Equals(double.NaN) || point.Y.Equals(double.NaN) || point.Y <= 0)
                        {
                            if (previousPoint.HasValue)
                            {
                                lineSegments.Add(lineSegment);
                                previousPoint = null;
                                lineSegment = new List<Point>();
                            }
                        }
                        else
                        {
                            lineSegment.Add(point);
                            previousPoint = point;
                        }
                    }
                }
            }

            if (previousPoint.HasValue)
            {
                lineSegments.Add(lineSegment);
            }

            return lineSegments;
        }

        /// <summary>
        /// Only strictly positive, finite numbers have a logarithm that can be placed on the axis.
        /// </summary>
        internal override bool IsValid(double source)
        {
            if (source <= 0 || double.IsNaN(source) || double.IsInfinity(source))
                return false;

            return true;
        }

        /// <summary>
        /// Validates the incoming range, unless an error was already reported or the range is still
        /// the empty (double.MaxValue, double.MinValue) sentinel, and then widens AxisGlobalValues
        /// to include it. A ChartControlException is logged, marks the error as reported and posts
        /// ShowErrorMessage to the UI dispatcher when the drawing handler is a UIDrawingHandler;
        /// other exception types propagate. The widening runs even for invalid ranges: global (2,
        /// 50) with (-1, 80) becomes (-1, 80), which GetNearestMinMaxValues later turns into (1,
        /// 100).
        /// </summary>
        internal override void UpdateGlobalMinMaxValues(PointMinMax minMax)
        {
            if (!isMinimumNegativeValueReported)
            {
                try
                {
                    if (minMax.MinimumValue != double.MaxValue || minMax.MaximumValue != double.MinValue)
                    {
                        ValidateGlobalMinMax(minMax);
                    }
                }
                catch (ChartControlException controlException)
                {
                    LoggerProvider.Logger.Error(controlException.ToString(), controlException);
                    isMinimumNegativeValueReported = true;
                    //Invoke ShowError Event to show error
                    UIDrawingHandler uiDrawingHandler = DrawingHandler as UIDrawingHandler;
                    if (uiDrawingHandler != null)
                    {
                        // BeginInvoke queues the message box on the UI thread and returns at once,
                        // so this data update does not wait for the modal dialog.
                        uiDrawingHandler.Dispatcher.BeginInvoke(showError, System.Windows.Threading.DispatcherPriority.Normal, controlException.Message);
                    }
                }
            }
            AxisGlobalValues.MinimumValue = Math.Min(AxisGlobalValues.MinimumValue, minMax.MinimumValue);
            AxisGlobalValues.MaximumValue = Math.Max(AxisGlobalValues.MaximumValue, minMax.MaximumValue);
        }

        /// <summary>
        /// Major tick first, then minor, in a two-item list.
        /// </summary>
        protected internal override List<Tick> GetAllTicks(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position)
        {
            Tick majorTick = GetMajorTicks(placementLevelLocation, position);
            Tick minorTick = GetMinorTick(placementLevelLocation, position);

            return new List<Tick>() { majorTick, minorTick };
        }

        /// <summary>
        /// Builds the major tick set for the log axis. The step is StepSize from the last range
        /// update, unless the major tick style sets a positive Interval, which then overrides it.
        /// The tick receives the stored snapped range, the current AxisMinMax and the pixel factor,
        /// so UpdateAxisMinMaxValues must have run first.
        /// </summary>
        protected internal override Tick GetMajorTicks(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position)
        {
            double interval = MajorTickStyle.Interval;

            Tick majorTick = TickFactory.CreateTick(placementLevelLocation, position, TickType.Major, LogicalAxisType.Log, interval, MajorTickStyle.TickLabelPrecision);

            double stepSize = StepSize;
            if (interval > 0)
                stepSize = interval;

            majorTick.Calculate(calculatedMinMax, AxisMinMax, MultiplyFactorForConversion, stepSize, -1, MajorTickLabel, AxisTickLabelTextPosition, MajorTickLabelStyle);

            return majorTick;
        }

        /// <summary>
        /// Same as GetMajorTicks with the minor tick style, label and Interval; without a positive
        /// minor Interval it uses the same StepSize as the major ticks.
        /// </summary>
        protected internal override Tick GetMinorTick(BackCanvasDrawingLevelLocation placementLevelLocation, PlacementPosition position)
        {
            double interval = MinorTickStyle.Interval;

            Tick minorTick = TickFactory.CreateTick(placementLevelLocation, position, TickType.Minor, LogicalAxisType.Log, interval, MinorTickStyle.TickLabelPrecision);

            double stepSize = StepSize;
            if (interval > 0)
                stepSize = interval;

            minorTick.Calculate(calculatedMinMax, AxisMinMax, MultiplyFactorForConversion, stepSize, -1, MinorTickLabel, AxisTickLabelTextPosition, MinorTickLabelStyle);


            return minorTick;
        }

        // If set axis utility is enabled, sets the axis min max
        public override void SetAxisMinMax(PointMinMax minMax)
        {
            // update the axis min max only if AutoScale is false and chart object is not zommed
            // here we can't check for ChartObj.Parent.CanZoom, because the chart zoom attribute can be changed in zoomout flow for all Log/Linear axis.
            if (ValidateAxisMinMax(minMax) && (AxisAutoScale == false) && (ChartObj.IsChartZoomed == false))
            {
                // ValidateAxisMinMax runs first and throws on a bad range even when auto scale is
                // on or the chart is zoomed. The range is stored as given and snapped to powers of
                // the base at the next UpdateAxisMinMaxValues, since manual scale reads AxisMinMax
                // there.
                AxisMinMax = minMax;
            }
        }

        internal override void GetRelativeAxisMinMaxValueInZoomMode(PointMinMax requiredAxisfullMinMax, bool isUpdateAxisMinMax)
        {
            // No implementation as we don't support Zoom for Log axes
        }

        // Update axis min max
        internal override bool UpdateAxisMinMaxValues(bool considerBackCanvasSize = false)
        {
            // Dispatches by axis orientation; the result is true only when the snapped range
            // changed.
            bool updated = false;
            if (SelectedAxisType == AxisType.X)
            {
                updated = UpdateAxisMinMaxForXAxis();
            }
            else
            {
                updated = UpdateAxisMinMaxForYAxis();
            }

            return updated;

        }

        /// <summary>
        /// Decides whether new data should trigger a range recalculation. Validation works as in
        /// UpdateGlobalMinMaxValues but without logging, and a minimum of zero or below also marks
        /// the error as reported.
        /// </summary>
        internal override bool IsUpdateRequired(PointMinMax newMinMax)
        {
            if (!isMinimumNegativeValueReported)
            {
                try
                {
                    if (newMinMax.MinimumValue != double.MaxValue || newMinMax.MaximumValue != double.MinValue)
                    {
                        ValidateGlobalMinMax(newMinMax);
                    }
                }
                catch (ChartControlException controlException)
                {
                    isMinimumNegativeValueReported = true;
                    //Invoke ShowError Event to show error
                    UIDrawingHandler uiDrawingHandler = DrawingHandler as UIDrawingHandler;
                    if (uiDrawingHandler != null)
                    {
                        uiDrawingHandler.Dispatcher.BeginInvoke(showError, System.Windows.Threading.DispatcherPriority.Normal, controlException.Message);
                    }
                }
                if (newMinMax.MinimumValue <= 0)
                {
                    isMinimumNegativeValueReported = true;
                }
            }

            // With incremental auto scale, a range inside the current axis needs no update. Once a
            // bad minimum has been reported, only a maximum at or above the current one triggers
            // an update, so the axis start is not pulled down again. With axis (1, 1000), new
            // (0.5, 800) returns false and (0.5, 2000) returns true.
            if (!AxisZoomMode && AxisIncrementalScale && AxisAutoScale)
            {
                if ((newMinMax.MinimumValue >= AxisMinMax.MinimumValue) && (newMinMax.MaximumValue <= AxisMinMax.MaximumValue))
                {
                    return false;
                }
                // if we get a negative/default min value, we will never update that negative/default minimum value as start. 
                else if (isMinimumNegativeValueReported == true)
                {
                    if (newMinMax.MaximumValue >= AxisMinMax.MaximumValue)
                    {
                        return true;
                    }
                    else
                        return false;
                }

                return true;
            }
            else if (!AxisZoomMode && AxisAutoScale)
            {
                // With plain auto scale, update whenever the new range reaches outside the current
                // axis range in either direction.
                if (newMinMax.MinimumValue >= AxisMinMax.MinimumValue && newMinMax.MaximumValue <= AxisMinMax.MaximumValue)
                {
                    return false;
                }
                return true;
            }
            // When zoomed or on manual scale, new data never moves the axis.
            return false;
        }

        /// <summary>
        /// Accepts a range only when min is strictly below max and both are positive and finite. It
        /// returns true or throws, never false, so in SetAxisMinMax an invalid range throws instead
        /// of being skipped.
        /// </summary>
        internal override bool ValidateAxisMinMax(PointMinMax minMax)
        {
            // Validation for NAN value should be performed by external user
            if (minMax.MinimumValue >= minMax.MaximumValue)
            {
                LoggerProvider.Logger.Error("InvalidMinMaxValueException in ValidateAxisMinMax");
                throw new InvalidMinMaxValueException(minMax);
            }
            if (!IsValid(minMax.MinimumValue))
            {
                LoggerProvider.Logger.Error("InvalidMinMaxValueException in ValidateAxisMinMax");
                throw new InvalidScaleValueException(typeof(LogAxis), minMax.MinimumValue, ChartMessageStrings.INVALID_LOG_VALUE);
            }
            if (!IsValid(minMax.MaximumValue))
            {
                LoggerProvider.Logger.Error("InvalidMinMaxValueException in ValidateAxisMinMax");
                throw new InvalidScaleValueException(typeof(LogAxis), minMax.MaximumValue, ChartMessageStrings.INVALID_LOG_VALUE);
            }
            return true;
        }
        /// <summary>
        /// Widens the axis so that extra geometry fits beside the data. It returns a range in real
        /// values in which the current minimum lands leftOrBottom pixels from the start and the
        /// current maximum lands rightOrTop pixels before the end. The work is done on exponents,
        /// where pixel position is linear, and converted back with LogBase at the end.
        /// </summary>
        internal override PointMinMax GetUpdatedAxisMinMaxForExtraGeometrySize(double leftOrBottomSidePixelRequirment, double rightOrTopSidePixelRequirment)
        {
            // From here on, axisMinMax holds exponents, not values.
            PointMinMax axisMinMax = new PointMinMax(this.ConvertTo(this.AxisMinMax.MinimumValue), this.ConvertTo(this.AxisMinMax.MaximumValue));

            // Protection code to avoid negative body axislength and canvas values in update axis suggest

            leftOrBottomSidePixelRequirment = Math.Abs(leftOrBottomSidePixelRequirment);
            rightOrTopSidePixelRequirment = Math.Abs(rightOrTopSidePixelRequirment);

            // If the two margins together take the whole canvas length there is no room for data,
            // and the range is returned unchanged.
            double othersSideTotalLength = leftOrBottomSidePixelRequirment + rightOrTopSidePixelRequirment;

            if (SelectedAxisType == AxisType.X)
            {
                // If we do not have any space left in the canvas return the same axis min max only
                if (othersSideTotalLength >= this.DrawingHandler.FrontCanvasReferenceWidth)
                {
                    return this.AxisMinMax;
                }

                double newAxisMinValue;
                double newAxisMaxValue;

                double factorForMinMaxValueCalculationForLastStep;
                double factorForMinMaxValueCalculationForFirstStep;

                if (leftOrBottomSidePixelRequirment != 0)
                {
                    // With L the canvas length, F1 = L / left and F2 = L / (L - right) are the
                    // factors by which the new exponent span exceeds the distances from the new
                    // start to the old minimum and to the old maximum.
                    factorForMinMaxValueCalculationForFirstStep = DrawingHandler.FrontCanvasReferenceWidth / leftOrBottomSidePixelRequirment;
                }
                else
                {
                    factorForMinMaxValueCalculationForFirstStep = 0;
                }

                if (rightOrTopSidePixelRequirment != 0)
                {
                    factorForMinMaxValueCalculationForLastStep = DrawingHandler.FrontCanvasReferenceWidth
                        / Math.Abs(this.DrawingHandler.FrontCanvasReferenceWidth - rightOrTopSidePixelRequirment);
                }
                else
                {
                    factorForMinMaxValueCalculationForLastStep = 0;
                }

                if ((leftOrBottomSidePixelRequirment != 0) && (rightOrTopSidePixelRequirment != 0))
                {
                    // Solving F1(m - a) = F2(M - a) = b - a gives the new start a and then the new
                    // end b. Example: L 100, margins 10 and 20, and exponents 0 to 2 give F1 10,
                    // F2 1.25, a ≈ -0.286 and b ≈ 2.571. Values 1 and 100 then sit at pixels 10
                    // and 80, and the axis spans about 0.52 to 373.
                    newAxisMinValue = ((factorForMinMaxValueCalculationForFirstStep * axisMinMax.MinimumValue) - (factorForMinMaxValueCalculationForLastStep * axisMinMax.MaximumValue)) /
                                      (factorForMinMaxValueCalculationForFirstStep - factorForMinMaxValueCalculationForLastStep);
                    newAxisMaxValue = ((factorForMinMaxValueCalculationForLastStep * axisMinMax.MaximumValue) - ((factorForMinMaxValueCalculationForLastStep - 1) * newAxisMinValue));

                }
                else if ((leftOrBottomSidePixelRequirment == 0) && (rightOrTopSidePixelRequirment != 0))
                {
                    // With only a right or top margin, the start stays and only the end moves out.
                    newAxisMinValue = axisMinMax.MinimumValue;
                    newAxisMaxValue = ((factorForMinMaxValueCalculationForLastStep * axisMinMax.MaximumValue) - ((factorForMinMaxValueCalculationForLastStep - 1) * newAxisMinValue));
                }
                else if ((leftOrBottomSidePixelRequirment != 0) && (rightOrTopSidePixelRequirment == 0))
                {
                    // With only a left or bottom margin, the end stays and only the start moves
                    // out, from F1(m - a) = M - a.
                    newAxisMaxValue = axisMinMax.MaximumValue;
                    newAxisMinValue = ((factorForMinMaxValueCalculationForFirstStep * axisMinMax.MinimumValue) - newAxisMaxValue) / (factorForMinMaxValueCalculationForFirstStep - 1);
                }
                else
                {
                    // No margins requested, so there is nothing to adjust.
                    return AxisMinMax;
                }

                axisMinMax = new PointMinMax(newAxisMinValue, newAxisMaxValue);
            }
            else
            {
                // Same calculation along the canvas height.
                if (othersSideTotalLength >= this.DrawingHandler.FrontCanvasReferenceHeight)
                {
                    return this.AxisMinMax;
                }

                double newAxisMinValue;
                double newAxisMaxValue;

                double factorForMinMaxValueCalculationForLastStep;
                double factorForMinMaxValueCalculationForFirstStep;

                if (leftOrBottomSidePixelRequirment != 0)
                {
                    factorForMinMaxValueCalculationForFirstStep = DrawingHandler.FrontCanvasReferenceHeight / leftOrBottomSidePixelRequirment;
                }
                else
                {
                    factorForMinMaxValueCalculationForFirstStep = 0;
                }

                if (rightOrTopSidePixelRequirment != 0)
                {
                    factorForMinMaxValueCalculationForLastStep = DrawingHandler.FrontCanvasReferenceHeight
                        / Math.Abs(this.DrawingHandler.FrontCanvasReferenceHeight - rightOrTopSidePixelRequirment);
                }
                else
                {
                    factorForMinMaxValueCalculationForLastStep = 0;
                }

                if ((leftOrBottomSidePixelRequirment != 0) && (rightOrTopSidePixelRequirment != 0))
                {
                    newAxisMinValue = ((factorForMinMaxValueCalculationForFirstStep * axisMinMax.MinimumValue) - (factorForMinMaxValueCalculationForLastStep * axisMinMax.MaximumValue)) /
                        (factorForMinMaxValueCalculationForFirstStep - factorForMinMaxValueCalculationForLastStep);
                    newAxisMaxValue = ((factorForMinMaxValueCalculationForLastStep * axisMinMax.MaximumValue) - ((factorForMinMaxValueCalculationForLastStep - 1) * newAxisMinValue));
                }
                else if ((leftOrBottomSidePixelRequirment == 0) && (rightOrTopSidePixelRequirment != 0))
                {
                    newAxisMinValue = axisMinMax.MinimumValue;
                    newAxisMaxValue = ((factorForMinMaxValueCalculationForLastStep * axisMinMax.MaximumValue) - ((factorForMinMaxValueCalculationForLastStep - 1) * newAxisMinValue));
                }
                else if ((leftOrBottomSidePixelRequirment != 0) && (rightOrTopSidePixelRequirment == 0))
                {
                    newAxisMaxValue = axisMinMax.MaximumValue;
                    newAxisMinValue = ((factorForMinMaxValueCalculationForFirstStep * axisMinMax.MinimumValue) - newAxisMaxValue) / (factorForMinMaxValueCalculationForFirstStep - 1);
                }
                else
                {
                    return AxisMinMax;
                }

                axisMinMax = new PointMinMax(newAxisMinValue, newAxisMaxValue);
            }


            // Check for Max because for LogAxis, add min factor computation value we get will be large and
            // will lead to Exception if we give like 5.5e-10, so this function always get called before setting that,
            // so we are caping it with the MaxMinVal and MaxMaxVal if the value exceeds.
            leftOrBottomSidePixelRequirment = Math.Pow(LogBase, axisMinMax.MinimumValue);
            // The margin variables are reused for the converted values. An exponent too large or
            // too small can overflow to infinity or underflow to zero, so each bound falls back to
            // the current AxisMinMax bound when the result is not a usable positive value.
            if (!IsValid(leftOrBottomSidePixelRequirment))
            {
                leftOrBottomSidePixelRequirment = this.AxisMinMax.MinimumValue;
            }

            rightOrTopSidePixelRequirment = Math.Pow(LogBase, axisMinMax.MaximumValue);
            if (!IsValid(rightOrTopSidePixelRequirment))
            {
                rightOrTopSidePixelRequirment = this.AxisMinMax.MaximumValue;
            }

            return new PointMinMax(leftOrBottomSidePixelRequirment, rightOrTopSidePixelRequirment);
        }

		#endregion

		#region Multiply Factor Calculation
		/// <summary>
		/// Pixels per unit of exponent along the axis: a 600-pixel-wide X axis over (1, 1000) spans
		/// 3 decades, giving 200 pixels per decade. Every pixel conversion below multiplies or
		/// divides by it, so it has to follow changes to AxisMinMax or the canvas size.
		/// </summary>
		internal override void UpdateMultiplyFactor()
        {
            if (SelectedAxisType == AxisType.X)
            {
                MultiplyFactorForConversion = DrawingHandler.FrontCanvasReferenceWidth / (ConvertTo(AxisMinMax.MaximumValue) - ConvertTo(AxisMinMax.MinimumValue));
            }
            else
            {
                MultiplyFactorForConversion = DrawingHandler.FrontCanvasReferenceHeight / (ConvertTo(AxisMinMax.MaximumValue) - ConvertTo(AxisMinMax.MinimumValue));
            }
        }
        #endregion

        #region Axis Unit Conversion
        /// <summary>
        /// Logarithm of the value in LogBase, computed as a ratio of base-10 logarithms: 1000 gives
        /// 3 for base 10, and 8 gives 3 for base 2. Zero gives negative infinity and negative
        /// values give NaN.
        /// </summary>
        internal override double ConvertTo(double source)
        {
            return Math.Log10(source) / Math.Log10(LogBase);
        }
        #endregion

        #region Axis Length Calculation

        /// <summary>
        /// Converts a value to its pixel offset from the canvas start. Values that cannot be shown
        /// return NaN rather than throwing.
        /// </summary>
        internal override double ConvertToDpiValue(double source)
        {
            if (!IsValid(source))
            {
                return double.NaN;
            }

            // X grows to the right from the axis minimum. Y is measured from the bottom because
            // screen Y grows downward: with height 400 and range (1, 10000) the factor is 100, so
            // the value 100 lands at 400 - 2 * 100 = 200.
            if (SelectedAxisType == AxisType.X)
            {
                source = (ConvertTo(source) - ConvertTo(AxisMinMax.MinimumValue)) * MultiplyFactorForConversion;
                return source;
            }
            else
            {
                // Do not use RenderSize here, there can be a problem during resizing
                source = DrawingHandler.FrontCanvasReferenceHeight - (ConvertTo(source) - ConvertTo(AxisMinMax.MinimumValue)) * MultiplyFactorForConversion;
                return source;
            }
        }

        /// <summary>
        /// List form of ConvertToDpiValue. Values that cannot be shown are dropped instead of
        /// becoming NaN, so the result can be shorter than the input and positions no longer match
        /// indexes.
        /// </summary>
        internal override List<double> ConvertToDpiValue(List<double> sourceList)
        {
            List<double> measurement = new List<double>();
            // Canvas height and axis minimum are read once for the whole list.
            double canvasReference = this.DrawingHandler.FrontCanvasReferenceHeight;
            double axisMinimum = this.AxisMinMax.MinimumValue;
            var usefulValues = from entry in sourceList
                               where IsValid(entry)
                               select entry;
            foreach (double value in usefulValues)
            {
                if (SelectedAxisType == AxisType.X)
                {
                    measurement.Add((ConvertTo(value) - ConvertTo(axisMinimum)) * MultiplyFactorForConversion);
                }
                else
                {
                    measurement.Add(canvasReference - (ConvertTo(value) - ConvertTo(axisMinimum)) * MultiplyFactorForConversion);
                }
            }/*foreach*/
            return measurement;
        }

        /// <summary>
        /// Inverse of ConvertToDpiValue using the current axis state. The pixel offset is divided
        /// by the factor to get exponents above the axis minimum, and LogBase is raised to that
        /// power. With 200 pixels per decade from 1, pixel 300 on an X axis gives 10^1.5 ≈ 31.6.
        /// </summary>
        internal override double ConvertDPItoRealValue(double source)
        {
            if (SelectedAxisType == AxisType.X)
            {
                // Not using RenderSize here, there can be a problem during resizing
                // ReSharper disable PossibleLossOfFraction
                source = Math.Pow(LogBase, (source / MultiplyFactorForConversion) + ConvertTo(AxisMinMax.MinimumValue));
                // ReSharper restore PossibleLossOfFraction
                return source;
            }
            else
            {
                // Do not use RenderSize here, there can be a problem during resizing
                // ReSharper disable PossibleLossOfFraction
                source = Math.Pow(LogBase, ((DrawingHandler.FrontCanvasReferenceHeight - source) / MultiplyFactorForConversion) + ConvertTo(AxisMinMax.MinimumValue));
                // ReSharper restore PossibleLossOfFraction
                return source;
            }
        }

        /// <summary>
        /// Same inversion, but with the factor and axis minimum given by the caller instead of read
        /// from the axis; the Y case still uses the current canvas height.
        /// </summary>
        internal override double ConvertDPItoRealValue(double source, double multFact, double axisMin)
        {
            if (SelectedAxisType == AxisType.X)
            {
                // Not using RenderSize here, there can be a problem during resizing
                // ReSharper disable PossibleLossOfFraction
                source = Math.Pow(LogBase, (source / multFact) + ConvertTo(axisMin));
                // ReSharper restore PossibleLossOfFraction
                return source;
            }
            else
            {
                // Do not use RenderSize here, there can be a problem during resizing
                // ReSharper disable PossibleLossOfFraction
                source = Math.Pow(LogBase, ((DrawingHandler.FrontCanvasReferenceHeight - source) / multFact) + ConvertTo(axisMin));
                // ReSharper restore PossibleLossOfFraction
                return source;
            }
        }
        #endregion

        /// <summary>
        /// Base of the logarithm for every conversion, snap and label count, set to 10 by the
        /// constructors. StepSize and the multiply factor reflect the base in effect when they were
        /// last computed.
        /// </summary>
        public double LogBase { get; set; }

        /// <summary>
        /// Maps to AxisIncrementalScale, which IsUpdateRequired reads when auto scale is on and the
        /// axis is not zoomed.
        /// </summary>
        public override bool IncrementalScale
        {
            get { return AxisIncrementalScale; }
            set { AxisIncrementalScale = value; }
        }
    
        /// <summary>
        /// Assigned in CommonConstructorIntialization and handed to Dispatcher.BeginInvoke by both
        /// validation paths.
        /// </summary>
        private ShowError showError;
    }
}
