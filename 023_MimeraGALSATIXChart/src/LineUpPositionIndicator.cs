/*
 * Draws a vertical line from the point up to the fixed y of -2000, not an offset, so pt (10, 300)
 * ends at (10, -2000); a positive hitAreaThickness first adds an invisible wider copy.
 */
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// LineUpType Position Indicator
    /// </summary>
    class LineUpPositionIndicator : PositionIndicatorGeometry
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
                // The clone carries the transparent brush and hit thickness, leaving the caller's
                // pen, which may be frozen, unchanged.
                Pen transparentPen = pen.CloneCurrentValue();
                transparentPen.Brush = new SolidColorBrush(Colors.Transparent);
                transparentPen.Thickness = hitAreaThickness;

                dc.DrawLine(transparentPen,
                    pt,
                    new Point(pt.X, -2000.0));
            }

            dc.DrawLine(pen,
                pt,
                new Point(pt.X, -2000.0));

            dc.Close();
            return drawingVisual;
        }
    }
}
