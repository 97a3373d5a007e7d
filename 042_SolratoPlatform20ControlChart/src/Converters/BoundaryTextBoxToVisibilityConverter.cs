namespace Solrato.Platform20.Control.Chart.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using Solrato.Platform20.Common.JalviRo.Api;

    /// <summary>
    /// The logic necessary to determine if the specified TextBox should be visible.
    /// </summary>
    internal sealed class BoundaryTextBoxToVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// If this TextBox contains the vlaue then it's visible, otherwise hidden.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                return Visibility.Collapsed;
            }

            // Can happen at the very start up
            if (Array.Exists(values, item => item == DependencyProperty.UnsetValue))
            {
                return Visibility.Collapsed;
            }

            // Checked before the flag so a missing range hides the label whatever the flag says.
            if ((Range)values[0] == null)
            {
                return Visibility.Collapsed;
            }

            // Check for AlignmentFlag
            if (!(bool)values[1])
            {
                return Visibility.Collapsed;
            }
            var range = (Range)values[0];
            var chartRuler = (IChartRuler)values[2];
            // The label is shown only when the ruler position lies inside the bound range and the
            // alignment flag is set.
            if (range.Contains(chartRuler.Position))
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
