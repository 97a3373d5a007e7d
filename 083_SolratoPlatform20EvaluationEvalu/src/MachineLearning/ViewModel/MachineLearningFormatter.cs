/*
 * Formats dates and user names for the machine learning screens. A date later than the last valid
 * constant, or a null or empty name, is shown as "N/A". Any other date goes through the shared
 * formatter using the current culture.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel
{
    public static class MachineLearningFormatter
    {
        public static string FormatDate(DateTimeOffset date)
        {
            // The comparison is strict, so a date equal to the constant is still formatted.
            if (date > MachineLearningConstants.LastValidDateTimeOffset)
            {
                return "N/A";
            }

            return Formatter.FormatDate(date, CultureInfo.CurrentCulture);
        }

        public static string FormatUserFullName(string userFullName)
        {
            if (string.IsNullOrEmpty(userFullName))
            {
                return "N/A";
            }

            return userFullName;
        }
    }
}
