/*
 * Draws one line of text sized to a chart axis, either left to right or turned to read upwards.
 * Measuring and rendering each build a new FormattedText through TextMeasure. Rendering also caps
 * the text at the axis length that DynamicAxis reports for the ChartArea's render size. Nothing is
 * measured or drawn until DynamicAxis, ChartArea and Text are all set.
 */
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
namespace Solrato.Platform20.Common.JalviRo.Component.AxisViews;

/// <summary>
///     Small helper to help with formatting out vertical texts. As we have to use rotation to make it work in xaml.
/// </summary>
public class DynamicAxisTextView : FrameworkElement
{
    /// <summary>
    /// All four properties share this flag, so a change to any of them makes the element render
    /// again.
    /// </summary>
    private static FrameworkPropertyMetadataOptions RenderFlag = FrameworkPropertyMetadataOptions.AffectsRender;

    public static readonly DependencyProperty DynamicAxisProperty = DependencyProperty.Register("DynamicAxis",
        typeof(IDynamicAxis), typeof(DynamicAxisTextView),
        new FrameworkPropertyMetadata(null, RenderFlag));

    public static readonly DependencyProperty ChartAreaProperty = DependencyProperty.Register("ChartArea",
        typeof(SubViews.ChartArea), typeof(DynamicAxisTextView), new FrameworkPropertyMetadata(null, RenderFlag));

    public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string),
        typeof(DynamicAxisTextView), new FrameworkPropertyMetadata(null, RenderFlag));

    public static readonly DependencyProperty HorizontalProperty = DependencyProperty.Register("Horizontal", typeof(bool),
        typeof(DynamicAxisTextView), new FrameworkPropertyMetadata(false, RenderFlag));

    public IDynamicAxis DynamicAxis
    {
        get => (IDynamicAxis)GetValue(DynamicAxisProperty);
        set => SetValue(DynamicAxisProperty, value);
    }

    public SubViews.ChartArea ChartArea
    {
        get => (SubViews.ChartArea)GetValue(ChartAreaProperty);
        set => SetValue(ChartAreaProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public bool Horizontal
    {
        get => (bool)GetValue(HorizontalProperty);
        set => SetValue(HorizontalProperty, value);
    }

    protected override Size MeasureOverride(Size availableSize)
    {
        if (DynamicAxis == null || ChartArea == null || Text == null)
        {
            return new(0.0,0.0);
        }

        var textMeasure = new Helpers.TextMeasure(this);
        var formattedText = textMeasure.FormattedText(Text);
        // Reports the untrimmed text size, with width and height swapped when vertical, because
        // the turned text lies across by its line height and down by its length.
        return Horizontal ? new(formattedText.MinWidth, formattedText.Height) : new Size(formattedText.Height, formattedText.MinWidth);
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        if (DynamicAxis == null || ChartArea == null || Text == null)
        {
            return;
        }

        var textMeasure = new Helpers.TextMeasure(this);
        var formattedText = textMeasure.FormattedText(Text);
        // Used both as the trimming limit and, when vertical, as the length that the turned text
        // spans.
        var width = DynamicAxis.ActualAxisSize(ChartArea.RenderSize);
        formattedText.TextAlignment = TextAlignment.Center;
        formattedText.Trimming = TextTrimming.CharacterEllipsis;
        formattedText.MaxTextWidth = width;
        formattedText.MaxLineCount = 1;
        if (!Horizontal)
        {
            // A -90 degree turn maps (x, y) to (y, -x), so text drawn from x = -width to 0 ends up
            // covering y from width to 0. With a width of 200 it starts at y = 200 and reads up to
            // y = 0.
            drawingContext.PushTransform(new RotateTransform(-90, 0, 0));
        }

        if (Horizontal)
        {
            drawingContext.DrawText(formattedText, new(0, 0));
        }
        else
        {
            drawingContext.DrawText(formattedText, new(-width, 0));
        }

        if (!Horizontal)
        {
            // The rotation is pushed only when vertical, so the pop is guarded the same way.
            drawingContext.Pop();
        }
    }
}
