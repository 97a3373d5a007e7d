/*
 * Draws a vertical line from the point downward for 2000 units, so pt (10, 20) ends at (10, 2020);
 * a positive hitAreaThickness adds an invisible wider copy drawn first, beneath it.
 */
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// LineDownType Position Indicator
    /// </summary>
    class LineDownPositionIndicator : PositionIndicatorGeometry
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
                // Cloning keeps the caller's pen, possibly frozen, unchanged while the copy gets a
                // transparent brush and the hit-area thickness.
                Pen transparentPen = pen.CloneCurrentValue();
                transparentPen.Brush = new SolidColorBrush(Colors.Transparent);
                transparentPen.Thickness = hitAreaThickness;

                dc.DrawLine(transparentPen,
                    pt,
                    new Point(pt.X, 2000.0 + pt.Y));
            }

            dc.DrawLine(pen,
                pt,
                new Point(pt.X, 2000.0 + pt.Y));

            dc.Close();
            return drawingVisual;
        }
    }
}
