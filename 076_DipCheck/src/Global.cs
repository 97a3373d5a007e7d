/*
 * Holds shared constants, lazily loaded settings and helper math for the detector viewer. The
 * string constants name a settings header and its keys; KEY_FILE_ID is FILE_ID without brackets,
 * which is the form IniParser stores headers in. The static properties keep process-wide state: a
 * cached y-axis maximum, and an optional instrument address that InstrumentConnectionAdress checks
 * before it falls back to application settings. The rest are stateless helpers: a cyclic color
 * palette for curves, a weighted center for a dip on a curve, and column-wise arithmetic on
 * semicolon-separated rows.
 */
using System;
using Solrato.InstrumentCommunication;
using Mimera.GALSATIX.Chart;
using Microsoft.VisualBasic.CompilerServices;
namespace DipCheck {
    class Global {
        public const string PROCESSING_UNIT_SPRAC_OR_ALMA = "SPRAC";

        public const string FILE_ID = "[DETECTOR VIEWER]";
        public const string KEY_FILE_ID = "DETECTOR VIEWER";

        public const string KEY_FIRSTROW = "FirstRow";
        public const string KEY_LASTROW = "LastRow";
        public const string KEY_ROWS = "Rows";
        public const string KEY_ADCOUNT = "AdCount";
        public const string KEY_SUBROWS = "SubRows";
        public const string KEY_PIXELS = "Pixels";
        public const string KEY_INSTRUMENT_ID = "InstrumentId";
        public const string KEY_ADCYCLE = "AdCycle";
        public const string KEY_AD_ROW_WIDTH = "AdRowWidth";
        public const string KEY_SET_FPGA = "SetFPGA";
        public const string KEY_AD_CUT_LIMIT = "AdCutLimit";
        public const string KEY_ADSCANS = "AdScans";
        public const string KEY_LED_LAST_CURRENT = "LedLastCurrent";
        public const string KEY_DEFAULT_LED_LAST_CURRENT = "DefaultLedLastCurrent";
        public const string KEY_LOGIC_FIRST_ROW = "LogicalFirstRow";
        public const string KEY_LOGIC_LAST_ROW = "LogicalLastRow";
        public const string DATA_ID = "[DATA]";

        public const string XAXIS_NAME = "Time";
        public const string YAXIS_NAME = "RU";

        public const string DETECTORVIEW_CAPTION = "Detector View";

        /// <summary>
        /// Zero means not yet loaded; YAxisMax fills it from settings on first read.
        /// </summary>
        private static int _yAxisMax;
        
        /// <summary>
        /// When true, InstrumentConnectionAdress returns OverridenInstrumentAddress instead of
        /// building an address from settings.
        /// </summary>
        private static bool _OverrideInstrumentAddressInConfiguraiton;
        private static InstrumentAddress _OverridenInstrumentAddress;
        
        
        /// <summary>
        /// Palette of 36 brushes that GetColor indexes cyclically; its order decides which color
        /// each curve number gets.
        /// </summary>
        private static System.Windows.Media.Brush[] _colorsWPF = new System.Windows.Media.Brush[] {
            System.Windows.Media.Brushes.DarkRed,
            System.Windows.Media.Brushes.DarkCyan,
            System.Windows.Media.Brushes.DarkBlue,
            System.Windows.Media.Brushes.DarkGreen,
            System.Windows.Media.Brushes.DarkMagenta,
            System.Windows.Media.Brushes.DarkGray,
            System.Windows.Media.Brushes.DarkGoldenrod,
            System.Windows.Media.Brushes.DarkOliveGreen,
            System.Windows.Media.Brushes.Chocolate,
            System.Windows.Media.Brushes.DarkOrchid,
            System.Windows.Media.Brushes.Crimson,
            System.Windows.Media.Brushes.BlueViolet,
            System.Windows.Media.Brushes.Brown,
            System.Windows.Media.Brushes.Red,
            System.Windows.Media.Brushes.DeepPink,
            System.Windows.Media.Brushes.DarkTurquoise,
            System.Windows.Media.Brushes.ForestGreen,
            System.Windows.Media.Brushes.Firebrick,
            System.Windows.Media.Brushes.Green,
            System.Windows.Media.Brushes.Black,
            System.Windows.Media.Brushes.YellowGreen,
            System.Windows.Media.Brushes.Violet,
            System.Windows.Media.Brushes.MediumOrchid,
            System.Windows.Media.Brushes.Maroon,
            System.Windows.Media.Brushes.DarkGreen,
            System.Windows.Media.Brushes.Indigo,
            System.Windows.Media.Brushes.DarkOrange,
            System.Windows.Media.Brushes.DarkViolet,
            System.Windows.Media.Brushes.MediumBlue,
            System.Windows.Media.Brushes.RoyalBlue,
            System.Windows.Media.Brushes.Purple,
            System.Windows.Media.Brushes.OrangeRed,
            System.Windows.Media.Brushes.CadetBlue,
            System.Windows.Media.Brushes.Cyan,
            System.Windows.Media.Brushes.DarkMagenta,
            System.Windows.Media.Brushes.Orange
        };

        public static System.Windows.Media.Brush[] ColorsWPF
        {
            get
            {
                return _colorsWPF;
            }
        }

        public static int YAxisMax
        {
            get
            {
                // A stored or assigned value of 0 counts as unset, so the settings are read again
                // on the next get.
                if (_yAxisMax == 0)
                {
                    try
                    {
                        _yAxisMax = My.MySettingsProperty.Settings.yAxisMax;
                    }
                    catch (Exception)
                    {
                        // Any failure while reading the setting falls back to 66000, which is then
                        // cached like a loaded value.
                        _yAxisMax = 66000;
                    }
                }

                return _yAxisMax;
            }
            set
            {
                _yAxisMax = value;
            }
        }

        public static bool OverrideInstrumentAddressInConfiguraiton
        {
            get
            {
                return _OverrideInstrumentAddressInConfiguraiton;
            }
            set
            {
                _OverrideInstrumentAddressInConfiguraiton = value;
            }
        }

        public static InstrumentAddress OverridenInstrumentAddress
        {
            get
            {
                return _OverridenInstrumentAddress;
            }
            set
            {
                _OverridenInstrumentAddress = value;
            }
        }

        public static InstrumentAddress InstrumentConnectionAdress
        {
            get
            {
                InstrumentAddress instrumentAddress;
                // The override is returned as it was set, so it stays null until
                // OverridenInstrumentAddress is assigned; otherwise a new address is built from
                // the settings string on every call.
                if (OverrideInstrumentAddressInConfiguraiton)
                {
                    instrumentAddress = OverridenInstrumentAddress;
                }
                else
                {
                    instrumentAddress = new InstrumentAddress(My.MySettingsProperty.Settings.InstrumentConnection);
                }
                return instrumentAddress;
            }
        }
        /// <summary>
        /// Wraps curve numbers around the palette: with 36 brushes, curve 37 gets index 1, the same
        /// brush as curve 1. The modulo keeps the index in range only for non-negative curve
        /// numbers.
        /// </summary>
        public static System.Windows.Media.Brush GetColor(int curveNumber)
        {
            return ColorsWPF[curveNumber % ColorsWPF.GetLength(0)];
        }
        /// <summary>
        /// Returns the x position of a dip's center as a weighted mean of x over the points below
        /// the cut limit, each weighted by the square of its depth (limit minus y). With limit 100,
        /// a point at x=10, y=90 weighs 100 and one at x=11, y=80 weighs 400, giving (1000 + 4400)
        /// / 500 = 10.8. With extrapolation on, points projected past the curve's edges are added
        /// with their own weights.
        /// </summary>
        [CLSCompliant(false)]
        public static double FindXCenterOfGravity(XYCurve curve, Settings dipSettings, bool useExtrapolation = true)
        {
            double ydata = 0;
            int slimit;
            double x, sumWeight = 0, sumWeightX = 0;
            double[] ysides = new double[4];
            double ytmp;

            slimit = dipSettings.AdCutLimit;

            var xcursor = 1;
            // Only pixels from DetectorPixelMin up to but not including DetectorPixelMax are
            // scanned, clamped to 0 and to the number of curve points.
            var start = Math.Max(0, dipSettings.DetectorPixelMin);
            var end = Math.Min(curve.GetCurveAllPoints().Count, dipSettings.DetectorPixelMax);

            for (int i = start; i < end; i++)
            {
                var point = curve.GetCurveAllPoints()[i];

                x = point.X;
                ydata = point.Y;
                if (ydata < slimit)
                {
                    // Depth is squared so that deeper points pull the center harder; points at or
                    // above the limit add no weight.
                    ydata = slimit - ydata;
                    sumWeightX += x * ydata * ydata;
                    sumWeight += ydata * ydata;
                }
            }

            // Each edge is only extrapolated if its outermost point is below the limit, meaning
            // the dip was cut off at that edge. It needs at least three points at each end
            // of the curve.
            if (useExtrapolation)
            {
                var point = curve.GetCurveAllPoints()[end - 1];
                if (ydata < slimit)
                {
                    ysides[0] = point.Y;
                    point = curve.GetCurveAllPoints()[end - 2];
                    ysides[1] = point.Y;
                    point = curve.GetCurveAllPoints()[end - 3];
                    ysides[2] = point.Y;
                    // Right-edge projection builds each new value as y0 - y2 + round((y0 + y2) /
                    // 2) from the last three values, so 50, 40, 30 gives 20 + 40 = 60.
                    ytmp = ysides[0] - ysides[2] + Math.Round((ysides[0] + ysides[2]) / 2.0);
                    xcursor = 1;
                    // At most eight projected points are added, stopping as soon as one reaches
                    // the limit; they sit at x = end + 1, end + 2 and so on.
                    while ((ytmp < slimit) && (xcursor <= 8))
                    {
                        ydata = slimit - ytmp;
                        sumWeightX += (end + xcursor) * ydata * ydata;
                        sumWeight += ydata * ydata;
                        ysides[2] = ysides[1];
                        ysides[1] = ysides[0];
                        ysides[0] = ytmp;
                        ytmp = ysides[0] - ysides[2] + Math.Round((ysides[0] + ysides[2]) / 2.0);
                        xcursor++;
                    }
                }

                point = curve.GetCurveAllPoints()[0];
                // The left edge is only extended when its first point is below the limit.
                if (point.Y < slimit)
                {
                    ysides[0] = point.Y;
                    point = curve.GetCurveAllPoints()[1];
                    ysides[1] = point.Y;
                    point = curve.GetCurveAllPoints()[2];
                    ysides[2] = point.Y;
                    // Left-edge projection uses 3*(y0 - y1) + y2, the quadratic extrapolation
                    // through the first three points, so 50, 60, 80 gives -30 + 80 = 50.
                    ytmp = 3 * (ysides[0] - ysides[1]) + ysides[2];
                    xcursor = 1;
                    // At most four points are added, at x = -1 to -4, which is why their terms are
                    // subtracted from sumWeightX.
                    while ((ytmp < slimit) && (xcursor < 5))
                    {
                        ydata = slimit - ytmp;
                        sumWeightX -= xcursor * ydata * ydata;
                        sumWeight += ydata * ydata;
                        ysides[2] = ysides[1];
                        ysides[1] = ysides[0];
                        ysides[0] = ytmp;
                        ytmp = 3 * (ysides[0] - ysides[1]) + ysides[2];
                        xcursor++;
                    }
                }
            }

            double returnValue;
            if (sumWeight > 0)
            {
                returnValue = sumWeightX / sumWeight;
            }
            else
            {
                // With no point below the limit the weight sum stays 0, and end is returned
                // instead of dividing by zero.
                returnValue = end;
            }
            return returnValue;
        }

        /// <summary>
        /// Returns the absolute difference of two semicolon-separated rows, column by column: "5;3"
        /// and "2;7" give "3;4". If every value in the new row is -1 after trimming, the new row is
        /// returned unchanged instead. Columns follow the new row's count, so the original row
        /// needs at least as many values.
        /// </summary>
        public static string CalculateAbsValueOnRow(string originalRowData, string newRowData)
        {
            string returnValue;
            var newRowD = newRowData.Split(';');
            var originalRowD = originalRowData.Split(';');
            var resultingRow = new System.Text.StringBuilder();
            var isEmpty = true;
            foreach (var row in newRowD)
            {
                if (!row.Trim().Equals("-1"))
                {
                    isEmpty = false;
                }
            }
            if (isEmpty)
            {
                returnValue = newRowData;
            }
            else
            {
                int column;
                var loopTo = newRowD.GetUpperBound(0);
                for (column = 0; column <= loopTo; column++)
                {
                    if (resultingRow.Length > 0)
                    {
                        resultingRow.Append(";");
                    }
                    resultingRow.Append(Conversions.ToString(Math.Abs(Conversions.ToDouble(newRowD[column]) - Conversions.ToDouble(originalRowD[column]))));
                }

                returnValue = resultingRow.ToString();
            }
            return returnValue;
        }

        /// <summary>
        /// Uses the same column-wise walk and all -1 shortcut as CalculateAbsValueOnRow, but each
        /// column becomes mathFunction(newValue, originalValue). The new row's value is the first
        /// argument, so a subtraction gives new minus original.
        /// </summary>
        public static string CalculateARowFromTwoOtherRows(string originalRowData, string newRowData, Func<double, double, double> mathFunction)
        {
            string returnValue;
            var newRowD = newRowData.Split(';');
            var originalRowD = originalRowData.Split(';');
            var resultingRow = new System.Text.StringBuilder();
            var isEmpty = true;
            foreach (var row in newRowD)
            {
                if (!row.Trim().Equals("-1"))
                {
                    isEmpty = false;
                }
            }
            if (isEmpty)
            {
                returnValue = newRowData;
            }
            else
            {
                int column;
                var loopTo = newRowD.GetUpperBound(0);
                for (column = 0; column <= loopTo; column++)
                {
                    if (resultingRow.Length > 0)
                    {
                        resultingRow.Append(";");
                    }
                    var pixelResult = mathFunction(Conversions.ToDouble(newRowD[column]), Conversions.ToDouble(originalRowD[column]));
                    resultingRow.Append(Conversions.ToString(pixelResult));
                }

                returnValue = resultingRow.ToString();
            }
            return returnValue;
        }
    }
}
