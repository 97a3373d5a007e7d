/*
 * Draws a horizontal line through the point's Y from x = -2000 to x = 2000, ignoring the point's
 * X; with a positive hitAreaThickness it first lays an invisible, wider line beneath it.
 */
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Horizontal Position Indicator
    /// </summary>
    class HorizontalPositionIndicator : PositionIndicatorGeometry
    {
        internal override DrawingVisual GetGeometryDrawingVisual(
            Point pt,
            Pen pen,
            double hitAreaThickness = 0)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext dc = drawingVisual.RenderOpen();

            if (hitAreaThickness > 0.0d)
            {
                // The pen is cloned so setting a transparent brush and the hit thickness leaves
                // the caller's pen, which may be frozen, unchanged; this wide stroke forms the
                // clickable band.
                Pen transparentPen = pen.CloneCurrentValue();
                transparentPen.Brush = new SolidColorBrush(Colors.Transparent);
                transparentPen.Thickness = hitAreaThickness;

                dc.DrawLine(transparentPen,
                    new Point(-2000.0, pt.Y),
                    new Point(2000.0, pt.Y));
            }

            dc.DrawLine(pen,
                new Point(-2000.0, pt.Y),
                new Point(2000.0, pt.Y));

            dc.Close();
            return drawingVisual;
        }
    }
}
