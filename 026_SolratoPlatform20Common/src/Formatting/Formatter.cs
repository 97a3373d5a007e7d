using System;
using System.Collections.Generic;
using System.Globalization;

namespace Solrato.Platform20.Common.Formatting
{
    public static class Formatter
    {
        public const string NotANumber = "Not a number";
        public const string Infinity = "Infinity";
        public const string NegativeInfinity = "-Infinity";
        private const string NoDecimals = "{0:0}";

        private static readonly Dictionary<int, string> NumberOfDecimalsFormats = new Dictionary<int, string>();
        private static readonly Dictionary<int, string> ScientificNumberFormats = new Dictionary<int, string>();

        /// <summary>
        /// All date formatters convert to local time first, so the displayed clock time depends on
        /// the machine's time zone.
        /// </summary>
        public static string FormatDate(DateTime date)
        {
            DateTime localTime = date.ToLocalTime();
            return localTime.ToShortDateString() + " " + localTime.ToLongTimeString();
        }

        public static string FormatDate(DateTimeOffset date)
        {
            DateTimeOffset localTime = date.ToLocalTime();
            return localTime.DateTime.ToShortDateString() + " " + localTime.DateTime.ToLongTimeString();
        }

        public static string FormatDateWithoutSeconds(DateTimeOffset date)
        {
            DateTimeOffset localTime = date.ToLocalTime();
            return localTime.DateTime.ToShortDateString() + " " + localTime.DateTime.ToShortTimeString();
        }

        public static string FormatDate(DateTimeOffset date, IFormatProvider formatProvider)
        {
            DateTimeOffset localTime = date.ToLocalTime();
            return localTime.DateTime.ToString("d", formatProvider) + " " + localTime.DateTime.ToString("T", formatProvider);
        }

        /// <summary>
        /// Keeps the original offset rather than converting to local time, e.g. 2:30 PM at +02:00
        /// renders as "...T14:30:00+02:00".
        /// </summary>
        public static string FormatDateIso8601WithUtcOffset(DateTimeOffset date)
        {
            return date.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture);
        }

        public static string FormatDateWithoutTime(DateTimeOffset date, IFormatProvider formatProvider)
        {
            return date.ToLocalTime().DateTime.ToString("d", formatProvider);
        }

        /// <summary>
        /// An int can never be NaN, so this always formats the value with no decimals.
        /// </summary>
        public static string FormatInteger(int input)
        {
            return double.IsNaN(input) ? string.Empty : string.Format(CultureInfo.CurrentCulture, NoDecimals, input);
        }

        /// <summary>
        /// Formats a number to the string representation without decimals.
        /// </summary>
        /// <param name="value">Number to be formatted.</param>
        /// <returns>Formatted value.</returns>
        public static string WithNoDecimals(double value)
        {
            return FormatDouble(value, NoDecimals);
        }

        public static string WithOneDecimal(double value)
        {
            return WithDecimals(value, 1);
        }

        public static string WithTwoDecimals(double value)
        {
            return WithDecimals(value, 2);
        }

        public static string WithThreeDecimals(double value)
        {
            return WithDecimals(value, 3);
        }

        /// <summary>
        /// A negative count falls back to no decimals instead of producing an invalid format
        /// string.
        /// </summary>
        public static string WithDecimals(double value, int numberOfDecimals)
        {
            return numberOfDecimals < 0 ? WithNoDecimals(value) : FormatDouble(value, FormatForNumberOfDecimals(numberOfDecimals));
        }

        /// <summary>
        /// Formats a number to the string representation rounded to three significant digits.
        /// </summary>
        /// <param name="value">Number to be formatted.</param>
        /// <returns>Formatted value.</returns>
        public static string WithThreeSignificantDigits(double value)
        {
            return WithSignificantDigits(value, 3);
        }

        /// <summary>
        /// Formats a number to the string representation rounded to four significant digits.
        /// </summary>
        /// <param name="value">Number to be formatted.</param>
        /// <returns>Formatted value.</returns>
        public static string WithFourSignificantDigits(double value)
        {
            return WithSignificantDigits(value, 4);
        }

        /// <summary>
        /// Formats the number to the string representation using scientific notation, and three significant digits.
        /// </summary>
        /// <param name="value">Number to be formatted.</param>
        /// <returns>Formatted value.</returns>
        public static string WithThreeSignificantDigitsScientific(double value)
        {
            return FormatDouble(value, "{0:0.00e+00}");
        }

        /// <summary>
        /// Formats a number to the string representation rounded to two significant digits and with at most two decimals.
        /// This formatter is mainly for mass, for example molecular weight.
        /// "maximum max two decimals" is a fixed point formatter format, not to get lots of decimals for small values.
        /// </summary>
        /// <param name="value">Number to be formatted.</param>
        /// <returns>Formatted value.</returns>
        public static string WithTwoSignificantDigitsMaxTwoDecimalsFixedPoint(double value)
        {
            if (double.IsNaN(value))
            {
                return NotANumber;
            }

            if (double.IsNegativeInfinity(value))
            {
                return NegativeInfinity;
            }

            if (double.IsPositiveInfinity(value))
            {
                return Infinity;
            }

            // Rounding comes before choosing the decimals, so that 9.96 becomes 10 and then
            // formats as "10" and not "10.0".
            double roundValue = RoundToSignificantDigits(value, 2);
            double absVal = Math.Abs(roundValue);

            int numberOfDecimals;

            // With two significant digits, below 1 means two decimals (0.456 gives "0.46"), below
            // 10 means one (4.56 gives "4.6"), and anything else gets none.
            if (absVal < 1)
            {
                numberOfDecimals = 2;
            }
            else if (absVal < 10)
            {
                numberOfDecimals = 1;
            }
            else
            {
                numberOfDecimals = 0;
            }

            return FormatDouble(roundValue, DecimalsFormat(numberOfDecimals));
        }

        /// <summary>
        /// Formats a number to the string representation, but does not round it.
        /// </summary>
        /// <param name="value">Number to be formatted.</param>
        /// <returns>Formatted value.</returns>
        public static string WithNoRounding(double value)
        {
            return FormatDouble(value, "{0}");
        }

        /// <summary>
        /// Formats a number to the string representation, but does not round it.
        /// </summary>
        /// <param name="value">Number to be formatted.</param>
        /// <returns>Formatted value.</returns>
        public static string WithNoRounding(float value)
        {
            return FormatFloat(value, "{0}");
        }

        /// <summary>
        /// Formats a number to the string representation using scientific format
        /// with the given number of significant digits.
        /// </summary>
        /// <param name="value">Number to be formatted.</param>
        /// <param name="significantDigits">Number of significant digits.</param>
        /// <returns>Formatted value.</returns>
        public static string AsScientific(double value, int significantDigits)
        {
            return FormatDouble(value, FormatForScientific(significantDigits));
        }

        /// <summary>
        /// Formats a number to the string representation rounded to a specific number of significant digits.
        /// </summary>
        /// <param name="value">Number to be formatted.</param>
        /// <param name="significantDigits">Specifies how many significant digits to keep.</param>
        /// <returns>Formatted value.</returns>
        /// <remarks>If the value contains 5 or more digits before the radix point, the number will automatically be formatted using scientific notation.</remarks>
        public static string WithSignificantDigits(double value, int significantDigits)
        {
            int extraDigits = significantDigits + 1;  // Used for rounding, see below
            if (double.IsNaN(value))
            {
                return NotANumber;
            }

            if (double.IsNegativeInfinity(value))
            {
                return NegativeInfinity;
            }

            if (double.IsPositiveInfinity(value))
            {
                return Infinity;
            }

            // NaN and infinities are checked before the argument check, so they format even when
            // the digit count is invalid.
            if (significantDigits <= 0)
            {
                throw new ArgumentException("number of significant digits must be a positive number", nameof(significantDigits));
            }

            // Zero skips the logarithm-based paths. With three digits it shows "0.00".
            if (value == 0)
            {
                return WithDecimals(value, significantDigits - 1);
            }

            double absValue = Math.Abs(value);

            if (absValue >= 10000)
            {
                return AsScientific(value, significantDigits);
            }

            // E.g. if we work with three significant digits, decimals start to be deleted when the number is greater than or equal to 100
            double dropDecimalsLowerLimit = Math.Pow(10, significantDigits - 1);

            if (absValue >= dropDecimalsLowerLimit)
            {
                return WithNoDecimals(RoundToSignificantDigits(value, significantDigits));
            }

            // Count how many digits we move the radix point
            // We extend the real abs number with extra digits to get a possibility to increase number of significant digits
            // E.g. given 0.001746 we might wont to produce 0.002, resulting in one digit got removed when moving the radix point
            // The extra digits are not included in the output
            long multiplier = 1;
            // Finds the fewest decimals whose scaled, rounded value reaches 10^(digits-1). With
            // three digits, 0.012345*1000 rounds to 12 and 0.012345*10000 rounds to 123, so four
            // decimals gives "0.0123".
            for (int digits = 1; digits <= extraDigits; digits++)
            {
                multiplier *= 10;
                // Because of the Math.Round, 0.0999 with one digit counts as reaching 1 at one
                // decimal, so it prints "0.1".
                if (Math.Round(absValue * multiplier) >= dropDecimalsLowerLimit)
                {
                    return WithDecimals(value, digits);
                }
            }

            return AsScientific(value, significantDigits);
        }

        /// <summary>
        /// Formats double to the string representation using argument as the IFormattable format.
        /// </summary>
        /// <param name="value">Number to be formatted.</param>
        /// <param name="format">Format specification.</param>
        /// <returns>Formatted value.</returns>
        public static string FormatDouble(double value, string format)
        {
            if (double.IsNaN(value))
            {
                return NotANumber;
            }

            if (double.IsNegativeInfinity(value))
            {
                return NegativeInfinity;
            }

            if (double.IsPositiveInfinity(value))
            {
                return Infinity;
            }

            // Only the invariant special values are handled here; the format string is used as
            // given, so it must use the {0:...} composite form.
            return string.Format(CultureInfo.CurrentCulture, format, value);
        }

        public static string FormatFloat(float value, string format)
        {
            if (float.IsNaN(value))
            {
                return NotANumber;
            }

            if (float.IsNegativeInfinity(value))
            {
                return NegativeInfinity;
            }

            if (float.IsPositiveInfinity(value))
            {
                return Infinity;
            }

            return string.Format(CultureInfo.CurrentCulture, format, value);
        }

        /// <summary>
        /// Formats time span argument to the string representation.
        /// </summary>
        /// <param name="timeSpanInSeconds">Time span to be formatted.</param>
        /// <returns>Formatted value.</returns>
        public static string TimeSpanToString(TimeSpan timeSpanInSeconds)
        {
            string formattedTime = string.Format(CultureInfo.CurrentCulture, "{0}{1}{2}{3}",
                (timeSpanInSeconds.Duration().Days > 0) ? string.Format(CultureInfo.CurrentCulture, "{0:0} d ", timeSpanInSeconds.Days) : string.Empty,
                (timeSpanInSeconds.Duration().Hours > 0) ? string.Format(CultureInfo.CurrentCulture, "{0:0} h ", timeSpanInSeconds.Hours) : string.Empty,
                (timeSpanInSeconds.Duration().Minutes > 0) ? string.Format(CultureInfo.CurrentCulture, "{0:0} m ", timeSpanInSeconds.Minutes) : string.Empty,
                (timeSpanInSeconds.Duration().Seconds > 0) ? string.Format(CultureInfo.CurrentCulture, "{0:0} s", timeSpanInSeconds.Seconds) : string.Empty);

            // A span shorter than one second, including zero, gives "0 s".
            if (string.IsNullOrEmpty(formattedTime))
            {
                formattedTime = "0 s";
            }

            return formattedTime;
        }

        public static string Invariant(FormattableString formattable)
        {
            return FormattableString.Invariant(formattable);
        }

        public static string CurrentCulture(FormattableString formattable)
        {
            return formattable.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The scale is digits minus ceil(log10|v|). For 0.01234 with two digits, ceil(-1.9)=-1
        /// gives scale 3, which produces 0.012. An exact power of ten like 100 gives ceil(2)=2, so
        /// scale 0 and the value stays 100.
        /// </summary>
        private static double RoundToSignificantDigits(double value, int digits)
        {
            if (value == 0)
            {
                return value;
            }

            int scale = digits - Convert.ToInt32(Math.Ceiling(Math.Log10(Math.Abs(value))));
            double multiplier = Math.Pow(10, scale);
            return Math.Round(multiplier * value) / multiplier;
        }

        private static string FormatForScientific(int significantDigits)
        {
            return FindFormat(ScientificNumberFormats, significantDigits, SientificFormat);
        }

        private static string FormatForNumberOfDecimals(int numberOfDecimals)
        {
            return FindFormat(NumberOfDecimalsFormats, numberOfDecimals, DecimalsFormat);
        }

        /// <summary>
        /// n significant digits means n-1 mantissa decimals, so n=1 gives "{0:0.e0}". Zero or a
        /// negative n throws from the string constructor.
        /// </summary>
        private static string SientificFormat(int n)
        {
            return "{0:0." + new string('0', n - 1) + "e0}";
        }

        private static string DecimalsFormat(int n)
        {
            return "{0:0." + new string('0', n) + "}";
        }

        /// <summary>
        /// Format strings are cached for each key in shared static dictionaries, locked per dictionary.
        /// </summary>
        private static string FindFormat(IDictionary<int, string> saved, int key, Func<int, string> formatCreator)
        {
            lock (saved)
            {
                if (saved.TryGetValue(key, out string format))
                {
                    return format;
                }

                string createdFormat = formatCreator(key);
                saved[key] = createdFormat;
                return createdFormat;
            }
        }
    }
}
