namespace Solrato.Platform20.Control.Chart.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Decides, if which ruler is highlighted depending on the mouse is over a ruler or not
    /// </summary>
    public class MouseOverToCorrectRulerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a bool; a null or unset value throws here.
            if ((bool)value)
            {
                // Hilight
                return new Thickness(2);
            }

            // One-pixel border when the mouse is not over the ruler; two pixels is the highlight.
            return new Thickness(1);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
