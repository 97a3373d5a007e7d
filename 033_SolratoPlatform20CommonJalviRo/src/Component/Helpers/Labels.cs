/*
 * Turns a text label into filled vector geometry anchored at a point. CreateGeometry builds the
 * text outline at an origin shifted right by the offset and shifted vertically by the alignment,
 * then rotates it about the anchor itself. DrawOnContext fills that geometry with a brush and no
 * pen. TextLabel only bundles the same inputs.
 */
using System.Windows;
using System.Windows.Media;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    internal class TextLabel
    {
        internal FormattedText Text { get; set; }

        internal double Angle { get; set; }

        internal Point Position { get; set; } = new Point(0, 0);

        internal Api.LabelAlignment Alignment { get; set; } = Api.LabelAlignment.Bottom;

        internal double Offset { get; set; }
    }

    internal static class Labels
    {
        public static Geometry CreateGeometry(TextLabel label)
        {
            return CreateGeometry(label.Text, label.Position, label.Angle, label.Offset, label.Alignment);
        }

        public static Geometry CreateGeometry(FormattedText text, Point position, double angle, double offset, Api.LabelAlignment alignment)
        {
            var geometry = text.BuildGeometry(TextOrigin(text, position, offset, alignment));

            // Setting Transform on a frozen geometry would throw, so a frozen result is returned
            // unrotated.
            if (!geometry.IsFrozen)
            {
                geometry.Transform = new RotateTransform(angle, position.X, position.Y);
            }

            return geometry;
        }

        public static void DrawOnContext(DrawingContext context, Brush color, FormattedText text, Point position, double angle, double offset, Api.LabelAlignment alignment)
        {
            context.DrawGeometry(color, null, CreateGeometry(text, position, angle, offset, alignment));
        }

        private static Point TextOrigin(FormattedText text, Point position, double pointOffset, Api.LabelAlignment alignment)
        {
            return new Point(position.X + pointOffset, position.Y + YOffset(text, alignment));
        }

        private static double YOffset(FormattedText text, Api.LabelAlignment alignment)
        {
            // The text origin is its top-left corner. With height 20 and anchor Y 100, Bottom puts
            // the top at 80 so the text sits above the anchor, Center puts it at 90 and Top at
            // 100. Any other value acts as Top.
            switch (alignment)
            {
                case Api.LabelAlignment.Bottom:
                    return -text.Height;
                case Api.LabelAlignment.Center:
                    return -text.Height / 2;
                case Api.LabelAlignment.Top:
                    return 0;
                default:
                    return 0;
            }
        }
    }
}
