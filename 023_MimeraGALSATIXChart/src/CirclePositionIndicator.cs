/*
 * Draws a circle of radius 6, so 12 units across, centred on the given point, with the caller's
 * pen and a transparent fill that keeps the interior hit-testable.
 */
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// CircleType Position Indicator
    /// </summary>
    class CirclePositionIndicator : PositionIndicatorGeometry
    {
        internal override DrawingVisual GetGeometryDrawingVisual(Point pt, Pen pen, double hitAreaThickness = 0)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext dc = drawingVisual.RenderOpen();
            dc.DrawEllipse(Brushes.Transparent, pen, pt, 6.0, 6.0);
            dc.Close();

            return drawingVisual;
        }
    }
}
