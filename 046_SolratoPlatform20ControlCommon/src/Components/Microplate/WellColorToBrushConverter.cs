/*
 * Converts a WellColor value into a brush for WPF bindings, looking up a resource whose key is the
 * enum member's name.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Solrato.Platform20.Common.Resources.Helpers;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    public class WellColorToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any input that is not a WellColor, including null, throws instead of falling back to
            // a default brush.
            if (!(value is WellColor))
            {
                throw new ArgumentException("Parameter of wrong type", "value");
            }

            return ResourceFinder.GetBrush(((WellColor)value).ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion is one-way: converting back always throws.
            throw new NotSupportedException();
        }
    }
}
