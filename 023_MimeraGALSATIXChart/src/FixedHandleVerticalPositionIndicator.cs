/*
 * Draws a vertical indicator line across the full height at the point's X, with a solid rounded
 * grip centred on it, into one DrawingVisual.
 */
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Indicator configured to slide in a vertical direction.
    /// </summary>
    internal class FixedHandleVerticalPositionIndicator
    {
        #region SintGeometry drawings

        
        internal DrawingVisual GetGeometryDrawingVisual(Point pt, Pen pen, double height, double hitAreaThickness = 0)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext drawingContext = drawingVisual.RenderOpen();
            // A wider transparent stroke drawn under the line enlarges the hit area without
            // changing its look; zero skips it.
            if (hitAreaThickness > 0)
            {
                Pen hitAreaPen = pen.CloneCurrentValue();
                hitAreaPen.Brush = new SolidColorBrush(Colors.Transparent);
                hitAreaPen.Thickness = hitAreaThickness;
                drawingContext.DrawLine(hitAreaPen, new Point(pt.X, 0), new Point(pt.X, height));
            }
            drawingContext.DrawLine(pen, new Point(pt.X, 0), new Point(pt.X, height));
            Pen handlePen = pen.Clone();
            handlePen.DashStyle = DashStyles.Solid;
            // The grip is 6 by 21, centred on X and at mid-height; for height 100 it spans y 39.5
            // to 60.5, with white dots at y 48 and 51.
            drawingContext.DrawRoundedRectangle(handlePen.Brush, handlePen, new Rect(pt.X - 3, (height / 2) - 10.5, 6, 21), 5, 5);
            drawingContext.DrawEllipse(new SolidColorBrush(Colors.White), handlePen, new Point(pt.X, height / 2 - 2), 1, 1);
            drawingContext.DrawEllipse(new SolidColorBrush(Colors.White), handlePen, new Point(pt.X, height / 2 + 1), 1, 1);
            drawingContext.Close();
            return drawingVisual;
        }
        #endregion SintGeometry drawings
    }
}
