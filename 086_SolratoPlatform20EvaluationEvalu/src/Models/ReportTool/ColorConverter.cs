/*
 * Turns a web color string into a WPF Color or a solid brush. The WPF converter is called by its
 * full name because this class has the same name.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using System;
using System.Windows.Media;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool
{
    class ColorConverter
    {
        internal static Brush WpfBrushFromWeb(string webColor)
        {
            return new SolidColorBrush(ColorFromWeb(webColor));
        }

        internal static Color ColorFromWeb(string webColor)
        {
            var result = System.Windows.Media.ColorConverter.ConvertFromString(webColor);
            // A null conversion result becomes an ArgumentException that names the input.
            if (result == null)
            {
                throw new ArgumentException("Unknown color format " + webColor, nameof(webColor));
            }
            return (Color)result;
        }
    }
}
