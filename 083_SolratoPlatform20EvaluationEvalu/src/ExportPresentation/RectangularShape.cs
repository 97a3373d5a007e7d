/*
 * Immutable rectangle with optional text content, vertical content alignment, fill colour and drop
 * shadow. The public constructors set only position and size, leaving Content, FillColor and
 * ShadowEffect null. Each With method copies every current value into a new shape through the
 * private constructor, replacing just one aspect, so the original is never changed and calls can
 * be chained.
 */
using System.Drawing;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation
{
    public class RectangularShape
    {
        public int X { get; }
        public int Y { get; }
        public int Width { get; }
        public int Height { get; }
        public PresentationParagraph Content { get; }
        public TextBoxAlign VerticalContentAlignment { get; }
        public Color? FillColor { get; }
        public ShadowEffect ShadowEffect { get; }

        public RectangularShape(Rectangle extent) : this(extent.X, extent.Y, extent.Width, extent.Height)
        {
        }

        public RectangularShape(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Full-state constructor, reachable only from the With methods.
        /// </summary>
        private RectangularShape(int x, int y, int width, int height, PresentationParagraph content,
            TextBoxAlign verticalAlignment, Color? fillColor, ShadowEffect shadowEffect)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
            Content = content;
            VerticalContentAlignment = verticalAlignment;
            FillColor = fillColor;
            ShadowEffect = shadowEffect;
        }

        public RectangularShape WithFillColor(Color fillColor)
        {
            return new RectangularShape(X, Y, Width, Height, Content, VerticalContentAlignment, fillColor, ShadowEffect);
        }

        public RectangularShape WithDropShadow(ShadowEffect shadowEffect)
        {
            return new RectangularShape(X, Y, Width, Height, Content, VerticalContentAlignment, FillColor, shadowEffect);
        }

        //parameters are defaulted on purpose
        public RectangularShape WithContent(PresentationParagraph content, TextBoxAlign verticalAlignment = TextBoxAlign.Top)
        {
            // Omitting verticalAlignment resets it to Top even if the current shape had another
            // value, so a shape given a non-Top alignment and then WithContent(q) ends up with
            // Top.
            return new RectangularShape(X, Y, Width, Height, content, verticalAlignment, FillColor, ShadowEffect);
        }
    }

    /// <summary>
    /// Holds the three shadow values as given; units and ranges aren't checked here.
    /// </summary>
    public class ShadowEffect
    {
        public long BlurRadius { get; }
        public long Distance { get; }
        public int Direction { get; }

        public ShadowEffect(long blurRadius, long distance, int direction)
        {
            BlurRadius = blurRadius;
            Distance = distance;
            Direction = direction;
        }
    }
}
