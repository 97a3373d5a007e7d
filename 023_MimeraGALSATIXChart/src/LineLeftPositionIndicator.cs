/*
 * Draws a horizontal line from the point to the fixed x of -2000, not an offset from the point, so
 * pt (50, 20) ends at (-2000, 20); a positive hitAreaThickness first adds an invisible wider copy.
 */
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// LineLeftType Position Indicator
    /// </summary>
    class LineLeftPositionIndicator : PositionIndicatorGeometry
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
                // A clone of the pen carries the transparent brush and hit thickness, so the
                // caller's pen, which may be frozen, stays unchanged.
                Pen transparentPen = pen.CloneCurrentValue();
                transparentPen.Brush = new SolidColorBrush(Colors.Transparent);
                transparentPen.Thickness = hitAreaThickness;

                dc.DrawLine(transparentPen,
                    pt,
                    new Point(-2000.0, pt.Y));
            }

            dc.DrawLine(pen,
                pt,
                new Point(-2000.0, pt.Y));

            dc.Close();
            return drawingVisual;
        }
    }
}
