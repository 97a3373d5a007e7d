namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool
{
    using System;
    using System.Globalization;
    using Solrato.Platform20.Common.Formatting;

    /// <summary>
    /// Formatting helpers for exported reports.
    /// </summary>
    internal static class ExportFormatting
    {
        /// <summary>
        /// The format date.
        /// </summary>
        /// <param name="date">
        /// The date.
        /// </param>
        /// <returns>
        /// The date as string.
        /// </returns>
        public static string FormatDate(DateTime date)
        {
            // Current culture is used, so the same date can print differently on machines with
            // different regional settings.
            return Formatter.FormatDateWithoutTime(date, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The format date and time.
        /// </summary>
        /// <param name="dateString">
        /// The date string.
        /// </param>
        /// <returns>
        /// The date and time as a formatted string.
        /// </returns>
        public static string FormatDateAndTime(string dateString)
        {
            DateTime date;
            // TryParse also uses the current culture, so a string written under another culture
            // may fail to parse or may parse with day and month swapped. A null or unparsable
            // string yields an empty string instead of an exception.
            if (!DateTime.TryParse(dateString, out date))
            {
                return string.Empty;
            }

            return FormatDateAndTime(date);
        }

        /// <summary>
        /// The format date and time.
        /// </summary>
        /// <param name="date">
        /// The date.
        /// </param>
        /// <returns>
        /// The date and time as a formatted string.
        /// </returns>
        public static string FormatDateAndTime(DateTime date)
        {
            return Formatter.FormatDate(date, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The format name and id.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <returns>
        /// Name and ID formatted as "name (id)".
        /// </returns>
        public static string FormatNameAndId(string name, string id)
        {
            // Null name or id becomes empty through string concatenation, so ("A", null) gives "A
            // ()" and ("A", "7") gives "A (7)".
            return name + " (" + id + ")";
        }
    }
}
