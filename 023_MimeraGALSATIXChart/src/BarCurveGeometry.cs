/*
 * Turns bar rectangles into one frozen DrawingVisual made by DrawingUtility. Each rectangle is
 * filled with the style's brush. Its outline is either the style's pen around the whole rectangle
 * or a separate line for each visible side. The single-rectangle overload only wraps its rectangle
 * in a list.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Builds frozen drawings for bars. A BarStyle with a hidden border side gets its outline drawn
    /// side by side, leaving that side out.
    /// </summary>
    internal static class BarCurveGeometry
    {
        public static DrawingVisual GetBarGeometryVisual(Rect rect, IElementStyle barStyle)
        {
            return GetBarGeometryVisual(new List<Rect> { rect }, barStyle);
        }

        public static DrawingVisual GetBarGeometryVisual(IList<Rect> rects, IElementStyle barStyle)
        {
            var group = new DrawingGroup();
            var style = barStyle as BarStyle;
            // Any style that is not a BarStyle counts as fully bordered, so only a BarStyle can
            // hide sides; a BarStyle with just Bottom hidden gives false, and each bar then gets
            // three side lines.
            bool allBorders = style == null || (style.LeftBorderVisibility && style.RightBorderVisibility && style.TopBorderVisibility && style.BottomBorderVisibility);
            foreach (Rect rect in rects)
            {
                var rectangle = new RectangleGeometry(rect);
                rectangle.Freeze();
                // When any side is hidden, the fill has no pen, so the visible edges come only
                // from AddBorder.
                group.Children.Add(new GeometryDrawing(barStyle.Brush, allBorders ? barStyle.Pen : null, rectangle));
                if (!allBorders)
                {
                    AddBorder(group, style.LeftBorderVisibility, rect.TopLeft, rect.BottomLeft, style.Pen);
                    AddBorder(group, style.RightBorderVisibility, rect.TopRight, rect.BottomRight, style.Pen);
                    AddBorder(group, style.TopBorderVisibility, rect.TopLeft, rect.TopRight, style.Pen);
                    AddBorder(group, style.BottomBorderVisibility, rect.BottomLeft, rect.BottomRight, style.Pen);
                }
            }

            group.Freeze();
            return DrawingUtility.GetDrawingVisualFromDrawing(group);
        }

        private static void AddBorder(DrawingGroup group, bool visible, Point start, Point end, Pen pen)
        {
            // A hidden side adds no child to the group.
            if (visible)
            {
                var line = new LineGeometry(start, end);
                line.Freeze();
                group.Children.Add(new GeometryDrawing(null, pen, line));
            }
        }
    }
}
