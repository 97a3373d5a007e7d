namespace Mimera.GALSATIX.Chart.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>Bool To Opposite Bool Converter class.</summary>
    internal class BoolToOppositeBoolConverter : IValueConverter
    {
        /// <summary>Converts a boolean value into its opposite boolean value.</summary>
        /// <param name="value">The value to be converted.</param>
        /// <param name="targetType">The value to be passed to the target data type.</param>
        /// <param name="parameter">The value to be passed to the target dependency property.</param>
        /// <param name="culture">The value to be passed to the target culture</param>
        /// <returns>The opposite boolean values for the provided value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a bool target is accepted; any other target type throws rather than returning a
            // value.
            if(targetType != typeof(bool))
                throw new ArgumentException("The target must be a boolean");

            // The cast throws if value is null or not a bool.
            return !((bool)value);
        }

        /// <summary>Not Supported - ConvertBack Not Supported.</summary>
        /// <param name="value">not supported</param>
        /// <param name="targetType">not supported</param>
        /// <param name="parameter">not supported</param>
        /// <param name="culture">not supported</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion is one-way; binding back to the source always throws.
            throw new NotSupportedException();
        }
    }
}
