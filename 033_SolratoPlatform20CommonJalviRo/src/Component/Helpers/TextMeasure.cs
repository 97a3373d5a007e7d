/*
 * Builds a FormattedText for a string from the wrapped element's font family, size, weight and
 * foreground brush. It uses the current culture, left-to-right flow and the element's DPI scale.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Brush = System.Windows.Media.Brush;
namespace Solrato.Platform20.Common.JalviRo.Component.Helpers;

/// <summary>
///     <see cref="FormattedText" /> is an intensive class to create, because of this TextMeasure was created to try out to
///     reuse the types as much as possible.
/// </summary>
internal class TextMeasure : ITextFactory
{
    private readonly FrameworkElement _element;

    public TextMeasure(FrameworkElement element)
    {
        _element = element;
    }


    public FormattedText FormattedText(string text)
    {
        // Takes the element's own font size; the other overload lets a caller choose a size.
        return FormattedText(text, (double)_element.GetValue(Control.FontSizeProperty));
    }

    public FormattedText FormattedText(string text, double fontSize)
    {
        var foregroundBrush = (Brush)_element.GetValue(Control.ForegroundProperty);
        var fontFamily = (FontFamily)_element.GetValue(Control.FontFamilyProperty);
        var formattedText = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                                              new Typeface(fontFamily.Source), fontSize, foregroundBrush,
                                              VisualTreeHelper.GetDpi(_element).PixelsPerDip);
        #pragma warning disable 0618
        // With the obsolete warning silenced, these setters apply family, size, weight and brush
        // to the whole text. Weight is set only here, since the typeface is built from the family
        // name alone.
        formattedText.SetFontFamily(fontFamily);
        formattedText.SetFontSize(fontSize);
        formattedText.SetFontWeight((FontWeight)_element.GetValue(Control.FontWeightProperty));
        formattedText.SetForegroundBrush((Brush)_element.GetValue(Control.ForegroundProperty));
        #pragma warning restore 0618
        return formattedText;
    }
}
