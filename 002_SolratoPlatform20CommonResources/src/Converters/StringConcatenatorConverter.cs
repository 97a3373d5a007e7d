/*
 * Joins the first bound value into one string using Joiner, accepting either plain strings or
 * validation errors, whose ErrorContent is joined. Any other first value gives UnsetValue. Values
 * after the first are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Solrato.Platform20.Common.Resources.Converters
{
    public sealed class StringConcatenatorConverter : IMultiValueConverter
    {
        public string Joiner { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var strings = values[0] as IEnumerable<string>;
            if (strings != null)
            {
                // A null Joiner acts as an empty separator, so ["a","b"] gives "ab".
                return string.Join(Joiner, strings);
            }

            var errors = values[0] as IEnumerable<ValidationError>;
            if (errors != null)
            {
                // Each ErrorContent is turned into text through its ToString.
                return string.Join(Joiner, errors.Select(err => err.ErrorContent));
            }

            return DependencyProperty.UnsetValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
