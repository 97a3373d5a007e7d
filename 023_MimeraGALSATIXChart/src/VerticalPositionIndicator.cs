/*
 * Draws a vertical line at the given point's X, spanning Y from -2000 to 2000, so pt.Y plays no
 * part in where it is drawn.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// This is a position indicator where a vertical line indicates the position
    /// </summary>
    internal class VerticalPositionIndicator : PositionIndicatorGeometry
    {
        #region Methods
        internal override DrawingVisual GetGeometryDrawingVisual(Point pt, Pen pen, double hitAreaThickness = 0)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext dc = drawingVisual.RenderOpen();
            if (hitAreaThickness > 0)
            {
                // A clone is changed so the caller's pen stays untouched. The wider transparent
                // copy is drawn first, under the visible line, and widens the clickable band to
                // hitAreaThickness.
                Pen hitTestPen = pen.CloneCurrentValue();
                hitTestPen.Brush = new SolidColorBrush(Colors.Transparent);
                hitTestPen.Thickness = hitAreaThickness;
                dc.DrawLine(hitTestPen, new Point(pt.X, -2000), new Point(pt.X, 2000));
            }
            dc.DrawLine(pen, new Point(pt.X, -2000), new Point(pt.X, 2000));
            dc.Close();

            return drawingVisual;
        }
        #endregion Methods
    }
}
