/*
 * Turns an optional or present date-time offset into ISO 8601 text that keeps its UTC offset,
 * using the shared Formatter; a missing value becomes an empty string instead.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Common.Formatting;

namespace Solrato.Platform20.Evaluation.ReportDataExport
{
    public static class DateToStringConverter
    {
        /// <summary>
        /// A null date gives string.Empty rather than an exception, so an optional date exports as
        /// a blank field.
        /// </summary>
        public static string ToIso8601WithUtcOffset(DateTimeOffset? date)
        {
            if (date == null)
            {
                return string.Empty;
            }

            return ToIso8601WithUtcOffset(date.Value);
        }

        public static string ToIso8601WithUtcOffset(DateTimeOffset date)
        {
            return ConvertDataToString(date, true);
        }

        private static string ConvertDataToString(DateTimeOffset date, bool isIsoWithUtcOffset)
        {
            return isIsoWithUtcOffset
                ? Formatter.FormatDateIso8601WithUtcOffset(date)
                : Formatter.FormatDate(date, CultureInfo.CurrentCulture);
        }
    }
}
