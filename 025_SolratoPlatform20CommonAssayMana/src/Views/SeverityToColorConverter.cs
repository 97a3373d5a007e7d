using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Solrato.Platform20.Common.AssayManagement.ViewModels;

namespace Solrato.Platform20.Common.AssayManagement.Views
{
	/// <summary>
    /// To change the alert color dependent on the severity
	/// </summary>
    [ValueConversion(typeof(AlertSeverity), typeof(Brush))]
    public class SeverityToColorConverter : IValueConverter
    {
        /// <summary>
        /// Converts the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // A null or non-severity value maps to the default case, which uses the high brush.
            switch (((AlertSeverity?)value).GetValueOrDefault())
            {
                case AlertSeverity.High:
                    // Returns null when the resource is missing, leaving the target with no brush.
                    return (Brush)Application.Current.TryFindResource("AlertHighBrush");

                case AlertSeverity.Medium:
                    return (Brush)Application.Current.TryFindResource("AlertMediumBrush");

                // Any severity other than Medium, including unlisted ones, is shown with the high
                // brush.
                default:
                    return (Brush)Application.Current.TryFindResource("AlertHighBrush");
            }
        }

        /// <summary>
        /// Converts the value back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // One-way converter; binding back to a severity is not supported.
            throw new NotSupportedException();
        }
    }
}
