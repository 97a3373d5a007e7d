/*
 * Conversion helpers for the table view. One is a WPF value converter that splits a header into
 * two lines at the space nearest its middle. The other turns control-type cell values into their
 * display names.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    /// <summary>
    /// Converts column header text to break in the middle instead of where it would normally break (typically this looks nicer)
    /// </summary>
    public class HeaderLineBreakingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-string values, null included, pass through unchanged.
            var text = value as string;
            if (text == null)
            {
                return value;
            }
            var indexOfWhiteSpace = FindIndex(text);
            if (indexOfWhiteSpace < 0)
            {
                return text;
            }
            // The space that was found is replaced by the newline rather than kept.
            return text.Substring(0, indexOfWhiteSpace) + "\n" + text.Substring(1 + indexOfWhiteSpace);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Searches outward from index n / 2, testing the right side before the left at each
        /// distance. For "a b c" (length 5, middle 2), index 3 is found before index 1. Only the
        /// plain space character counts, and -1 means no space was found.
        /// </summary>
        private static int FindIndex(string text)
        {
            var n = text.Length;
            var middle = n / 2;
            for (var i = 0; i <= middle; i++)
            {
                var iRight = middle + i;
                if (iRight < n && text[iRight] == ' ')
                {
                    return iRight;
                }

                var iLeft = middle - i;
                if (iLeft > -1 && text[iLeft] == ' ')
                {
                    return iLeft;
                }
            }
            return -1;
        }
    }

    public static class InjectColumnValueConverter
    {
        public static IComparable ConvertToColumnValue(IComparable value)
        {
            if (value is ControlDataModelType controlType)
            {
                return EnumDisplayNames.ToDisplayName(controlType);
            }
            return value;
        }
    }
}
