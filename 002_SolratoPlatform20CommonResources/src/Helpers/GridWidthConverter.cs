using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Solrato.Platform20.Common.Resources.Helpers
{
    /// <summary>
    /// Turns a column's actual width into a pixel GridLength for a grid column's Width.
    /// </summary>
    public class GridWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new GridLength(System.Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((GridLength)value).Value;
        }
    }

    /// <summary>
    /// Passes a column's actual width on as a grid column's MinWidth.
    /// </summary>
    public class GridMinWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
