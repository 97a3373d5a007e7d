namespace Mimera.GALSATIX.Chart.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>Double to Margin top value converter class.</summary>
    internal class DoubleToMarginTopValueConverter : IValueConverter
    {
        /// <summary>Converts a double value into corresponding Margin top value.</summary>
        /// <param name="value">The value to be converted.</param>
        /// <param name="targetType">The value to be passed to the target data type.</param>
        /// <param name="parameter">The value to be passed to the target dependency property.</param>
        /// <param name="culture">The value to be passed to the target culture</param>
        /// <returns>The Margin of the provided double value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a Thickness target is accepted; any other target type throws.
            if(targetType != typeof(Thickness))
                throw new ArgumentException("The target must be of type Thickness");

            // The value becomes the top margin only, e.g. 12.5 gives a margin of (0, 12.5, 0, 0);
            // a null or non-double value throws on the cast.
            return new Thickness(0, (double)value, 0, 0);
        }

        /// <summary>Not Supported - ConvertBack Not Supported.</summary>
        /// <param name="value">not supported</param>
        /// <param name="targetType">not supported</param>
        /// <param name="parameter">not supported</param>
        /// <param name="culture">not supported</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion is one-way; binding back always throws.
            throw new NotSupportedException();
        }
    }
}
