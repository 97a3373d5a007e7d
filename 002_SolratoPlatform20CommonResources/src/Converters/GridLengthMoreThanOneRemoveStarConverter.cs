using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Solrato.Platform20.Common.Resources.Converters
{
    /// <summary>
    /// A star length above one, as a grid splitter leaves it, becomes a pixel length of the same
    /// value; every other length passes unchanged. For example 250* becomes 250 and 1* stays 1*.
    /// </summary>
    public class GridLengthMoreThanOneRemoveStarConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is GridLength length && length.IsStar && length.Value > 1 ? new GridLength(length.Value) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }
    }
}
