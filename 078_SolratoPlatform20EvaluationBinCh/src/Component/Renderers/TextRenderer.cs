/*
 * Draws one line of text centred on a point and rotated about it, trimming with an ellipsis when
 * it exceeds the given width or height.
 */
using System.Windows;
using System.Windows.Media;

namespace Solrato.Platform20.Evaluation.BinChart.Component.Renderers
{
    internal static class TextRenderer
    {
        public static void DrawText(this DrawingContext drawingContext, string text, double angleInDegrees, string fontName, double fontSize, double pixelsPerDip,
            double maxTextWidth, double maxTextHeight, Brush brush, Point origin)
        {
            var typeface = new Typeface(fontName);
            // The typeface is built from the family name alone. Layout uses the current culture
            // and runs left to right.
            var formattedText = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, fontSize, brush, pixelsPerDip)
            {
                Trimming = TextTrimming.CharacterEllipsis,
                MaxTextWidth = maxTextWidth,
                MaxTextHeight = maxTextHeight
            };
            // Subtracting the leading overhang gives the width used only for centring.
            var textWidth = formattedText.Width - formattedText.OverhangLeading;
            var textHeight = formattedText.Height;

            // Pushed transforms nest, so the last one pushed acts first. The text is shifted so
            // its centre sits on (0,0), rotated about that centre, then moved to the origin. For
            // example, text 40 wide and 12 high is first drawn at (−20, −6).
            drawingContext.PushTransform(new TranslateTransform(origin.X, origin.Y));
            drawingContext.PushTransform(new RotateTransform(angleInDegrees));
            drawingContext.PushTransform(new TranslateTransform(-textWidth / 2.0, -textHeight / 2.0));
            drawingContext.DrawText(formattedText, new Point(0, 0));

            // Three pops undo the three pushes. Leaving one in place would apply it to everything
            // drawn later on this context.
            drawingContext.Pop();
            drawingContext.Pop();
            drawingContext.Pop();
        }
    }
}
