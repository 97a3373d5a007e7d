/*
 * Builds display strings for export: dates go through the shared Formatter with the current
 * culture, and names are joined with ids. The string overload of FormatDateAndTime parses first,
 * then reuses the DateTime overload.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Common.Formatting;

#nullable enable

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models
{
    internal static class ExportFormatting
    {
        public static string FormatDate(DateTime date)
        {
            return Formatter.FormatDateWithoutTime(date, CultureInfo.CurrentCulture);
        }

        public static string FormatDateAndTime(string dateString)
        {
            // Input that does not parse yields an empty string instead of an exception.
            if (!DateTime.TryParse(dateString, out DateTime shareTime))
            {
                return "";
            }

            return FormatDateAndTime(shareTime);
        }

        public static string FormatDateAndTime(DateTime date)
        {
            return Formatter.FormatDate(date, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Example: ("Alpha", "42") gives "Alpha (42)", while FormatNameAndIdentity gives "Alpha
        /// 42".
        /// </summary>
        public static string FormatNameAndId(string name, string id)
        {
            return name + " (" + id + ")";
        }

        public static string FormatNameAndIdentity(string name, string id)
        {
            return name + " " + id;
        }
    }
}
