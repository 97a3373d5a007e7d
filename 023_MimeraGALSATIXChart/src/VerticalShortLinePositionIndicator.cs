/*
 * Draws a 12-unit vertical tick centred on the given point, from pt.Y - 6 to pt.Y + 6;
 * hitAreaThickness is not used.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    internal class VerticalShortLinePositionIndicator : PositionIndicatorGeometry
    {
        #region Methods
        internal override DrawingVisual GetGeometryDrawingVisual(Point pt, Pen pen, double hitAreaThickness = 0)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext dc = drawingVisual.RenderOpen();
            dc.DrawLine(pen, new Point(pt.X, pt.Y - 6), new Point(pt.X, pt.Y + 6));
            dc.Close();

            return drawingVisual;
        }
        #endregion Methods
    }
}
