/*
 * Maps a boolean to one of two configurable values and back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Solrato.Platform20.Common.Resources.Converters
{
    /// <summary>
    /// Gives TrueValue for true and FalseValue for anything else.
    /// </summary>
    public class BoolToValueConverter : IValueConverter
    {
        public object TrueValue { get; set; }

        public object FalseValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true gives TrueValue; false, null or any other type gives FalseValue.
            return value is true ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns true exactly when the value equals TrueValue by object.Equals. If both
            // values are equal, this is always true.
            return Equals(value, TrueValue);
        }
    }
}
