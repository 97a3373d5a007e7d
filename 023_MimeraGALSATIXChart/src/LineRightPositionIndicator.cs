/*
 * Draws a horizontal line from the point 2000 units to the right, so pt (50, 20) ends at (2050,
 * 20); a positive hitAreaThickness first adds an invisible wider copy that enlarges the clickable
 * area.
 */
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// LineRightType Position Indicator
    /// </summary>
    class LineRightPositionIndicator : PositionIndicatorGeometry
    {
        internal override DrawingVisual GetGeometryDrawingVisual(
            Point pt,
            Pen pen,
            double hitAreaThickness = 0)
        {
                
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext dc = drawingVisual.RenderOpen();
            
            if (hitAreaThickness > 0.0d )
            {
                // Cloning leaves the caller's pen, which may be frozen, unchanged while the copy
                // takes a transparent brush and the hit thickness.
                Pen transparentPen = pen.CloneCurrentValue();
                transparentPen.Brush = new SolidColorBrush(Colors.Transparent);
                transparentPen.Thickness = hitAreaThickness;

                dc.DrawLine(transparentPen,
                    pt,
                    new Point(2000.0 + pt.X, pt.Y));
            }

            dc.DrawLine(pen,
                pt, 
                new Point(2000.0 + pt.X, pt.Y));

            dc.Close();
            return drawingVisual;
        }
    }
}
