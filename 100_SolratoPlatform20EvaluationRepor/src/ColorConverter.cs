/*
 * Converts web-style color strings into WPF Color values, and wraps them in a SolidColorBrush when
 * a Brush is needed; WpfBrushFromWeb delegates to ColorFromWeb.
 */
using System;
using System.Windows.Media;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models
{
    public class ColorConverter
    {
        public static Brush WpfBrushFromWeb(string webColor)
        {
            return new SolidColorBrush(ColorFromWeb(webColor));
        }


        public static Color ColorFromWeb(string webColor)
        {
            object colorFromString = System.Windows.Media.ColorConverter.ConvertFromString(webColor);
            // A null conversion result becomes an ArgumentException naming the input, so the cast
            // below never receives null.
            if (colorFromString == null)
            {
                throw new ArgumentException("Unknown color format " + webColor, nameof(webColor));
            }

            return (Color)colorFromString;
        }
    }
}
