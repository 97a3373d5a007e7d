/*
 * Formats dates as ISO 8601 text with UTC offset through the shared Formatter. A missing nullable
 * date becomes an empty string.
 */
using System;

using Solrato.Platform20.Common.Formatting;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator
{
    public static class DateToStringConverter
    {
        public static string ToIso8601WithUtcOffset(DateTimeOffset? date)
        {
            return date.HasValue ? ToIso8601WithUtcOffset(date.Value) : string.Empty;
        }

        public static string ToIso8601WithUtcOffset(DateTimeOffset date)
        {
            return Formatter.FormatDateIso8601WithUtcOffset(date);
        }
    }
}
