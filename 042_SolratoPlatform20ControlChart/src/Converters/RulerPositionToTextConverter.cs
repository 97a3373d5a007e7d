namespace Solrato.Platform20.Control.Chart.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// The logic necessary to determine the position of the curve ruler.
    /// </summary>
    public class RulerPositionToTextConverter : IMultiValueConverter
    {
        /// <summary>
        /// Returns position of the curve ruler for display in the UI
        /// </summary>
        /// <param name="values">Value range and curve ruler position values</param>
        /// <param name="targetType">One way binding only</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>Curve ruler position as a string</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Can happen at the very start up
            if (values.Any(item => item == DependencyProperty.UnsetValue))
            {
                // Empty text keeps the box blank until every binding has a value.
                return string.Empty;
            }

            if (values[1] == null)
            {
                return string.Empty;
            }

            // values[0] is only checked for NaN, and the displayed value is values[1].
            if (double.IsNaN((double)values[0]))
            {
                return string.Empty;
            }

            // Convert to a string rounded to one decimal.
            return Math.Round((double)values[1], 1).ToString(CultureInfo.CurrentCulture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // Returning no values leaves the bound sources unchanged.
                return new object[]
                {
                };
            }

            // A position has been entered in the text box
            var rulerPositionAsString = (string)value;
            // Parsed with the current culture to match Convert; text that is not a number throws a
            // FormatException.
            return new object[] { double.Parse(rulerPositionAsString, CultureInfo.CurrentCulture) };
        }
    }
}
