/*
 * Maps a bound value to Visibility by whether it is null. Non-null is visible, IsNegated inverts
 * that, and IsFalseToHidden picks Hidden over Collapsed for the hidden case.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Solrato.Platform20.Common.Resources.Converters
{
    public sealed class NullToVisibilityConverter : IValueConverter
    {
        public bool IsFalseToHidden { get; set; }

        public bool IsNegated { get; set; }


        public NullToVisibilityConverter()
        {
            IsFalseToHidden = false;
            IsNegated = false;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any non-null object counts, including an empty string or zero.
            var visible = value != null;

            if (IsNegated)
            {
                visible = !visible;
            }

            return visible
              ? Visibility.Visible
              : IsFalseToHidden ? Visibility.Hidden : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
