/*
 * Chooses a border thickness for a ruler text box, returning 2 to highlight it and 1 otherwise.
 * Convert reads five bound values plus the converter parameter and tests three highlight
 * conditions in order, returning on the first match.
 */
namespace Solrato.Platform20.Control.Chart.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Applies the chosen highlight for the ruler textboxes
    /// </summary>
    public class RulerThicknessToTextboxThicknessConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // An unset first or fourth binding counts as false, so an unset flag never triggers a
            // highlight.
            var flagDisplayHighlightOnMouseOver = values[0] != DependencyProperty.UnsetValue && (bool)values[0];
            var activeRulerName = values[1] as string;
            var rulerName = values[2] as string;
            var isCursorOverRuler = values[3] != DependencyProperty.UnsetValue && (bool)values[3];
            var rulerOverRuler = values[4] as string;
            // The converter parameter's text is the name the cursor-over test matches against;
            // with no parameter that test is skipped.
            var highlightRulerName = parameter != null ? parameter.ToString() : string.Empty;

            // Each name test is a substring check, so the bound ruler name only has to contain the
            // other name.
            if (isCursorOverRuler && (string.IsNullOrEmpty(highlightRulerName) == false) && rulerName.Contains(highlightRulerName))
            {
                return new Thickness(2);
            }
            else if (flagDisplayHighlightOnMouseOver && string.IsNullOrEmpty(activeRulerName) == false && rulerName.Contains(activeRulerName))
            {
                return new Thickness(2);
            }
            else if (string.IsNullOrEmpty(rulerOverRuler) == false && rulerName.Contains(rulerOverRuler))
            {
                return new Thickness(2);
            }

            return new Thickness(1);
        }

        /// <summary>
        /// One-way conversion only.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
